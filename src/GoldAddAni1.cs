using System;
using UnityEngine;

/// <summary>
/// Coins fly from where they were created to transTarget; then the action runs and the object
/// goes.
/// </summary>
public class GoldAddAni1 : MonoBehaviour
{
    public Transform transTarget;
    public Action action;

    void Start()
    {
        LeanTween.move(gameObject, transTarget.position, 1f).setOnComplete(() =>
        {
            action?.Invoke();
            Destroy(gameObject);
        });
    }
}
