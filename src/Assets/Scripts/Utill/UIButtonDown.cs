/*
 * Runs callbacks when the pointer goes down on this UI object. It keeps a list of parameterless
 * callbacks and a single GameObject callback. If the list has any entry, only the list runs;
 * otherwise the GameObject callback runs. A sound named by _sound plays first unless it is "none".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

    public class UIButtonDown : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Contains checks keep the same delegate from being added twice.
        /// </summary>
        List<Action> _callBack = new List<Action>();
        /// <summary>
        /// Only one is held; a later AddListener replaces it.
        /// </summary>
        Action<GameObject>  _callBack2;
        public String _sound = "UI/button_common";

        public void AddListener(Action cb,string sound){
            if (!string.IsNullOrEmpty(sound))
            {
                // A non-empty sound replaces _sound for every callback, not just this one.
                _sound=sound;
            }
            if (!_callBack.Contains(cb))
            {
                _callBack.Add(cb);
            }
        }
        public void AddListener(Action cb)
        {
            if (!_callBack.Contains(cb))
            {
                _callBack.Add(cb);
            }
        }

        public void AddListener(Action<GameObject> cb)
        {
            _callBack2 = cb;
        }
        
        public void RemoveListener(Action<GameObject> cb)
        {
            // Clears the callback whatever delegate is passed.
            _callBack2 = null;
        }
        
        public void RemoveListener(Action cb)
        {
            if (_callBack.Contains(cb))
            {
                _callBack.Remove(cb);
            }
        }

        /// <summary>
        /// Only the list is cleared; the GameObject callback stays.
        /// </summary>
        public void RemoveAllListener()
        {
            _callBack.Clear();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_callBack != null && _callBack.Count>0)
            {   
                // Setting _sound to exactly "none" mutes the press.
                if (_sound.CompareTo("none")!=0)
                {
                    AudioManager.Instance.PlaySoundEffect(_sound,1,0);
                }
                for (int i = 0; i < _callBack.Count; i++)
                {
                    _callBack[i]();
                }
            }
            else
            {
                if (_callBack2 != null)
                {
                    if (_sound.CompareTo("none")!=0)
                    {
                        AudioManager.Instance.PlaySoundEffect(_sound,1,0);
                    }

                    // The selected object is passed when there is one, else this GameObject.
                    if(eventData==null||eventData.selectedObject==null)
                        _callBack2(this.gameObject);
                    else
                        _callBack2(eventData.selectedObject);
                }
            }
        }


    }
