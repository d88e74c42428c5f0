/*
 * Defines two shared enums, one ranking water quality with explicit values.
 */
using UnityEngine;

public enum WaterQuality{High=2, Medium=1, Low=0};

public enum iTweenFSMType{all=0, move, rotate, scale, shake, position, value, look};
