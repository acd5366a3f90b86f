/*
 * Lists nine abilities as enum values, numbered from zero in declared order.
 */
using UnityEngine;

public enum Ability {
    ROPE,
    DASH,
    SLICE,
    ROCKET,
    WINGS,
    STONE,
    RICOCHET,
    GUN,
    BURSTGUN
}
