/*
 * Tweens cube1 toward (10,10,10) over 10 seconds, ping-ponging without end and starting 5 seconds
 * in.
 */
using UnityEngine;

public class Testing243 : MonoBehaviour
{
    public GameObject cube1;

    public RectTransform imageRectTransform;

    private void Start()
    {
        LeanTween.move(cube1, new Vector3(10f, 10f, 10f), 10f).setLoopPingPong(-1).setPassed(5f);
    }

    private void Update()
    {
        
    }
}
