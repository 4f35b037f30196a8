/*
 * Progress bar whose fill is the width of a child SpriteMask, slid into and out of view with
 * DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;using System.Collections.Generic;
using DG.Tweening;


public class ProgressBar : MonoBehaviour {

    private float _data;
     Vector3 _BasePos;
    Vector3 _HidePos;
    private   SpriteMask _mask;
    private Rect _baseMaskSize;
    float _pernum;

    private bool _isShowing=false;
    public static ProgressBar AddBarToScene(){ 
        // Reuses a ProgressBar already under /progressPath, otherwise instantiates the ProgressBar
        // prefab and parents it there.
        ProgressBar mebar= GameObject.Find("/progressPath").GetComponentInChildren<ProgressBar>();
        //为避免递归，找到progressbar的上级parent才能实例化
        if( mebar==null ) {
            Object p = ResourcesLoader.loadResources("ProgressBar");
            GameObject abar = Instantiate(p) as GameObject;

            Transform locationthing = GameObject.Find("/progressPath").transform;
            if( locationthing!=null ) {
                abar.transform.parent = locationthing;
                return abar.GetComponent<ProgressBar>(); 
            }
        }
        else{
            return mebar; 
        }
        return null;
    }

    public void setCallBack(  ) {
    }

    //开始时
    void Start () {
        _mask = this.gameObject.GetComponentInChildren<SpriteMask>();
        _baseMaskSize=_mask.maskSize;
        // _pernum is mask width per percent: with a base width of 5 it is 0.05, SetPersent(40)
        // sets width 2 and GetPersent returns 2 / 0.05 = 40. Until Start runs _pernum is 0.
        _pernum=_baseMaskSize.width/100;
        _BasePos=new Vector3(0,-1f,0);
        _HidePos=new Vector3(0,2f,0);
        // Starts hidden at y 2; showProgress moves it to y -1.
        this.transform.localPosition=_HidePos;

        initdata();
    }

    void initdata(){
        _data=0;
        _mask.maskSize.width=_data;
    }
    public void resetData (){
        initdata();
    }
    public void SetPersent (float data){
        _data=data*_pernum;
        if(_mask!=null){
            _mask.maskSize.width=_data;
        }
    }
    //获取进度
    public float GetPersent (){
        return  (_data/_pernum);
    }
    //进度显示
    public  void showProgress (){
        // _isShowing turns repeated show or hide calls into no-ops; hiding resets the fill to zero
        // when the slide finishes.
        if(!_isShowing){
            _isShowing=true;
            this.transform.DOLocalMove(_BasePos,0.5f).SetEase(Ease.OutBack);
        }

    }
    //进度隐藏
    public void hideProgress ( float delay = 0.0f) {
        if(_isShowing){
            _isShowing=false;
            this.transform.DOLocalMove(_HidePos,0.5f).SetDelay(delay)
                .OnComplete(()=>{
                    initdata();
                });
        }
    }
}
