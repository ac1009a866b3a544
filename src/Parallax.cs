/*
 * Holds the layer categories that ParallaxContainer maps to speed multipliers.
 */
using UnityEngine;

public class Parallax
{
    public enum Type
    {
        Detail,
        Near,
        Mid,
        Far,
        Background,
        Front
    };
}
