// Stand-in for the LeanTween plug-in: a tween applies its end value at once and calls its
// completion callback.
using System;
using UnityEngine;

public class LTDescr
{
    public LTDescr setOnComplete(Action onComplete) { onComplete?.Invoke(); return this; }
}

public static class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { gameObject.transform.localScale = to; return new LTDescr(); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { gameObject.transform.localPosition = to; return new LTDescr(); }
    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Vector3 s = gameObject.transform.localScale;
        gameObject.transform.localScale = new Vector3(s.x, to, s.z);
        return new LTDescr();
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanMoveLocal(this GameObject gameObject, Vector3 to, float time) { return LeanTween.moveLocal(gameObject, to, time); }
    public static LTDescr LeanMoveLocal(this Transform transform, Vector3 to, float time) { return LeanTween.moveLocal(transform.gameObject, to, time); }
    public static LTDescr LeanMoveLocal(this RectTransform rectTransform, Vector3 to, float time) { return LeanTween.moveLocal(rectTransform.gameObject, to, time); }
    public static LTDescr LeanScaleY(this Transform transform, float to, float time) { return LeanTween.scaleY(transform.gameObject, to, time); }
    public static Transform LeanSetLocalPosY(this Transform transform, float y)
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x, y, p.z);
        return transform;
    }
    public static Transform LeanSetPosX(this Transform transform, float x)
    {
        Vector3 p = transform.position;
        transform.position = new Vector3(x, p.y, p.z);
        return transform;
    }
}
