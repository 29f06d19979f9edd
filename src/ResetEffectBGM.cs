/*
 * When disabled, sets the BGM control value to 1 if a BGMManager exists.
 */
using UnityEngine;

public class ResetEffectBGM : MonoBehaviour
{
    void OnDisable()
    {
        if (BGMManager.Instance != null)
            BGMManager.Instance.SetBGMContorl(1f);
    }
}
