/*
 * Cycles the colour of the Volume on this object by adding the elapsed seconds to its colour
 * adjustments hue shift every frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class HappyScript : MonoBehaviour
{
    Volume _volume;
    ColorAdjustments _colorAdjustments;
    void Start()
    {
        _volume = GetComponent<Volume>();
         _volume.profile.TryGet(out _colorAdjustments);
    }

    void Update()
    {
        _colorAdjustments.hueShift.value += Time.deltaTime;
       
    }
}
