/*
 * A serializable UnityEvent carrying one int argument, so inspectors can bind it.
 */
using UnityEngine.Events;
[System.SerializableAttribute]
public class MyUnityEventParameter:UnityEvent<int>
{
    
}
