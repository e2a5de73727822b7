/*
 * Tweens a colour from red to green over one second and logs each step, together with the string
 * "2" passed as an extra parameter.
 */
using UnityEngine;

public class TestingColorTweening : MonoBehaviour
{
    private void Start()
    {
        LeanTween.value(gameObject, Color.red, Color.green, 1f).setOnUpdate(OnTweenUpdate).setOnUpdateParam(new object[] { "" + 2 });
    }

    private void OnTweenUpdate(Color update, object obj)
    {
        // The extra parameter arrives as an object and is cast back to the array given in Start.
        object[] values = obj as object[];
        Debug.Log("update:" + update + " obj:" + values[0]);
    }
}
