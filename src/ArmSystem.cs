/*
 * Groups three bone Transform references into one serializable value, so Unity can show and save
 * them as a single field.
 */
using System;
using UnityEngine;

[Serializable]
public class ArmSystem
{
    public Transform bone1;
    public Transform bone2;
    public Transform bone3;
}
