/*
 * Serializable wrapper so a list of lists can show as a field in Unity's inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListOf<T>
{
    public List<T> list = new List<T>();
}
