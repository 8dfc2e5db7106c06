/*
 * Declares a serializable enum with two values, In and Out.
 */
using UnityEngine;

[System.Serializable]
public enum Fade {In,Out}
