using System;
using UnityEngine;

/// <summary>
/// Coins fly from transStart to transTarget; then the action runs and the object goes.
/// </summary>
public class GoldAddAni2 : MonoBehaviour
{
    public Transform transStart;
    public Transform transTarget;
    public Action action;

    void Start()
    {
        transform.position = transStart.position;
        LeanTween.move(gameObject, transTarget.position, 1f).setOnComplete(() =>
        {
            action?.Invoke();
            Destroy(gameObject);
        });
    }
}
