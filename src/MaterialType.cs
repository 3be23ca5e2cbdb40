/*
 * Tells a renderer's material from a projector's, numbered zero and one.
 */
using System;

[Serializable]
public enum MaterialType
{
    RendererMaterial = 0,
    ProjectorMaterial = 1
}
