/*
 * Wraps a FloatRange in an asset so several objects can share one value.
 */
using UnityEngine;

[CreateAssetMenu]
public class FloatRangeVariable : ScriptableObject
{
    public FloatRange Value;
}
