/*
 * Each time the object is enabled, plays its scale tween at full opacity, starts its fade tween
 * after one second, and deactivates the object one second later.
 */
using UnityEngine;
using System.Collections;

public class TweenScalePanel : MonoBehaviour
{
    private TweenScale TwScale;
    private TweenAlpha TwAlpha;
    
    void Start()
    {
    
    }

    void Update()
    {
    
    }
    void OnEnable()
    {
        TwScale = GetComponent<TweenScale>();
        TwAlpha = GetComponent<TweenAlpha>();

        gameObject.GetComponent<UISprite>().alpha = 1;
        TwScale.enabled = true;
        TwAlpha.enabled = false;

        TwScale.ResetToBeginning();
        TwScale.PlayForward();
        // Deactivating the object at the end of the coroutine also stops it, so the next enable
        // starts a fresh sequence.
        StartCoroutine("setAcetive");
    }

    void OnDisable()
    {
   
    }
    IEnumerator setAcetive(){
        
        yield return new WaitForSeconds(1f);
        TwAlpha.enabled = true;
        TwAlpha.ResetToBeginning();
        TwAlpha.PlayForward();
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
