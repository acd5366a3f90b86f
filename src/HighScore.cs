/*
 * Holds one shared score in a static field, which starts at zero.
 */
using UnityEngine;

public static class HighScore {
    public static int score;
}
