/*
 * Holds the settings for one knowledge entry: an enum identifier, a sprite, a count limit, a
 * silver cost and display text, marked Serializable so Unity can store and edit it in the
 * inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Knowledge
{
    public enum Name
    {
        Money,
        Cocaine,
        FriendlyCloud,
        GoldenParachute,
        HardHat,
        Umbrella,
        Clock,
        Coffee,
        Dinner,
        Barbell,
        Collar,
        BlackEye,
        Trash,
        HeartPiece,
        Promotion,
        Needle,
        ParticipationTrophy,
        GimpMask,
        BananaHammock,
        HiddenSavings,
        PokerChip,
        Coupon,
        Placard,
        Investment,
        SmearCampaign,
        Prosperity,
        CollectionPlate,
        InspirationalBook
    }

    /// <summary>
    /// Picks one of the enum values above to tag this entry.
    /// </summary>
    public Name name;
    public Sprite sprite;
    public int maxCount;
    public int silverCost;

    public string knowledgeName;

    /// <summary>
    /// TextArea gives this string a multi-line box in the inspector.
    /// </summary>
    [TextArea] public string knowledgeDescription;
}
