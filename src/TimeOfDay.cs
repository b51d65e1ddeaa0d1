/*
 * During editor validation, applies the day or night forest skybox and the ambient intensity. It
 * also toggles the DayTime and NightTime children of the first Place in the scene, if one exists.
 * Update does nothing.
 */
using Camelot.Entities;
using UnityEngine;

public class TimeOfDay : MonoBehaviour
{
    public bool day;

    public float skyboxIntensity = 0;

    public Material dayForest;
    public Material nightForest;

    void OnValidate()
    {

        var parent = FindObjectOfType<Place>();

        RenderSettings.skybox = day ? dayForest : nightForest;
        RenderSettings.ambientIntensity = skyboxIntensity;
        if (parent)
        {
            parent.transform.Find("DayTime").gameObject.SetActive(day);
            parent.transform.Find("NightTime").gameObject.SetActive(!day);
        }
    }
    void Update()
    {

    }
}
