/*
 * Serializable record that pairs a video source type with a material and the name of a texture
 * property.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoSourceInformation
{
    public VideoSourceType videoSourceType;

    public Material material;

    public string texturePropertyName;
}
