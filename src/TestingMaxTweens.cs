/*
 * Caps LeanTween at 20 tweens, then creates one cube per frame for 20 frames. Each cube gets a
 * delayed moveX on estimated time. timeScale is forced to 0 every frame, so only the estimated
 * time advances those tweens.
 */
using UnityEngine;

public class TestingMaxTweens : MonoBehaviour
{
    private int tweenIter;

    private void Awake()
    {
        LeanTween.init(20);
    }

    private void Update()
    {
        if (tweenIter < 20)
        {
            GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // Removes the collider that CreatePrimitive adds.
            Destroy(cube.GetComponent(typeof(BoxCollider)));
            LeanTween.moveX(cube, 100f, 2f).setUseEstimatedTime(true).setOnComplete(() =>
            {
                Debug.Log("finishes Time:" + Time.timeScale);
            }).setDelay(0.1f);
            tweenIter++;
        }

        Time.timeScale = 0f;
    }
}
