/*
 * Serializable trick settings read by Skater: text, points and thresholds, plus doingTrick to mark
 * a held trick in progress.
 */
using System;
using UnityEngine;

[Serializable]
public class Trick
{
    public string trickText;

    public Vector3 rotation;

    public int points;

    public float angleThreshold;

    [NonSerialized]
    public float progress;

    [Range(0f, 1f)]
    public float dotAngle = 0.8f;

    public float multi = 1f;

    public bool doingTrick;
}
