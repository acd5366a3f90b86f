using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Knowledge, silver, areas, difficulty and saved progress, and their rules.
public class ProgressTests : GameTest
{
    static PlayerKnowledge.KnowledgeQuantity Item(Knowledge.Name n) => PlayerKnowledge.Main.knowledgeDict[n];

    // The two offers Level1 builds near the start, at (-320, 48).
    static List<KnowledgeObject> Offers() =>
        Object.FindObjectsOfType<RandomKnowledge>().First(r => r.name == "KnowledgeOffers").knowledges;

    // Moves the cursor onto w, then presses and lets go of Interact.
    static void Buy(PurchaseWindow w)
    {
        Run("aim " + (int)w.transform.position.x + " " + (int)w.transform.position.y);
        Frames(20);
        Run("press Interact");
        Frames(1);
        Run("release Interact");
        Frames(1);
    }

    static PieceOfSilver Coin(Vector2 at) => Object.Instantiate(ObjectPrefabs.Main.pieceOfSilver, at, Quaternion.identity);

    [Fact]
    public void BuyingAnOfferPaysSilverAndAddsTheKnowledge()
    {
        Run("load Level1", "frames 1");
        KnowledgeObject offer = Offers()[0];
        offer.knowledgeName = Knowledge.Name.InspirationalBook;
        Item(Knowledge.Name.ParticipationTrophy).quantity = 1;
        Crumb.Main.stats.health.min = 1;
        PlayerSilver.Main.amount = offer.cost + 2;
        Run("aim " + (int)offer.transform.position.x + " 48");
        Frames(20);
        // The cursor came over the other offer first; the description is this one's.
        Assert.True(DescriptionController.Main.show);
        Assert.Equal("InspirationalBook", DescriptionController.Main.title.text);
        Buy(offer);
        Assert.Equal(2, PlayerSilver.Main.amount);
        Assert.Equal(1, Item(Knowledge.Name.InspirationalBook).quantity);
        Assert.Equal(2, Crumb.Main.stats.health.min); // a ParticipationTrophy heals 1
        Assert.All(Offers(), o => Assert.True(o.used)); // buying one closes the group
        Assert.False(DescriptionController.Main.show);
        // The list shows what is owned, the newest first.
        Assert.Equal(new[] { "InspirationalBook", "ParticipationTrophy" }, KnowledgeList.Main.transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).Select(t => t.name));
    }

    [Fact]
    public void OfferPriceScalesByLoopAndCouponAndNeverGoesBelowZero()
    {
        Frames(1); // Home starts (and resets the loop)
        LoopController.Main.loopCount = 2;
        Item(Knowledge.Name.Coupon).quantity = 1;
        Run("load Level1", "frames 1");
        KnowledgeObject free = Offers()[0], other = Offers()[1];
        Assert.Equal(Item(free.knowledgeName).knowledge.silverCost * 3 - 1, free.cost);
        // 0 * 3 - 1 is floored at 0: the plate hides and the offer drops 16, only once.
        float y = free.transform.position.y;
        free.setCost(0);
        free.setCost(0);
        Assert.Equal(0, free.cost);
        Assert.False(free.costPlate.gameObject.activeSelf);
        Assert.Equal(y - 16, free.transform.position.y);
        // A Coupon bought now cuts the offers in the area by 1, the free one stays at 0.
        int otherCost = other.cost;
        PlayerKnowledge.Main.addKnowledge(Knowledge.Name.Coupon);
        Assert.Equal(0, free.cost);
        Assert.Equal(otherCost - 1, other.cost);
    }

    [Fact]
    public void PayingShortOfSilverBuysNothingButAFreeOfferNeedsNone()
    {
        Run("load Level1", "frames 1");
        KnowledgeObject offer = Offers()[0];
        PlayerSilver.Main.amount = offer.cost - 1;
        Buy(offer);
        Assert.Equal(offer.cost - 1, PlayerSilver.Main.amount);
        Assert.Equal(0, Item(offer.knowledgeName).quantity);
        Assert.False(offer.used);
        offer.setCost(0);
        PlayerSilver.Main.amount = 0;
        Buy(offer);
        Assert.Equal(1, Item(offer.knowledgeName).quantity);
        Assert.Equal(0, PlayerSilver.Main.amount);
    }

    [Fact]
    public void KnowledgeStopsAtMaxCountAndEachPickUpHasItsEffect()
    {
        Crumb c = Crumb.Main;
        int jumps = c.extraJumps.max, health = c.stats.health.max, stamina = c.stats.stamina.max;
        float fall = c.fallingAmount.max, gravity = c.defaultGravity, speed = c.moveSpeed;
        c.stats.health.min = 1;
        c.stats.stamina.min = 0;
        foreach (Knowledge.Name n in new[] { Knowledge.Name.FriendlyCloud, Knowledge.Name.GoldenParachute,
            Knowledge.Name.Umbrella, Knowledge.Name.Clock, Knowledge.Name.Barbell, Knowledge.Name.HeartPiece })
            PlayerKnowledge.Main.addKnowledge(n);
        for (int i = 0; i < 4; i++)
            PlayerKnowledge.Main.addKnowledge(Knowledge.Name.Coffee);
        Assert.Equal(jumps + 1, c.extraJumps.max);
        Assert.Equal(fall + 10000, c.fallingAmount.max);
        Assert.Equal(gravity - 15, c.defaultGravity);
        Assert.Equal(health + 1, c.stats.health.max);
        Assert.Equal(3, c.stats.health.min); // Clock and HeartPiece heal 1 each
        Assert.Equal(stamina + 1, c.stats.stamina.max);
        Assert.Equal(1, c.stats.stamina.min);
        // Coffee's maxCount is 3: the fourth adds nothing.
        Assert.Equal(3, Item(Knowledge.Name.Coffee).quantity);
        Assert.Equal(speed + 1500, c.moveSpeed);
        PlayerKnowledge.Main.addKnowledge(Knowledge.Name.Dinner);
        Assert.Equal(health + 1, c.stats.health.min);
    }

    [Fact]
    public void RandomKnowledgeCentresItsOffersAndSkipsItemsOwnedOrOffered()
    {
        foreach (PlayerKnowledge.KnowledgeQuantity q in PlayerKnowledge.Main.knowledgeDict.Values)
            q.quantity = q.knowledge.maxCount;
        Item(Knowledge.Name.Coffee).quantity = 0;
        RandomKnowledge r = new GameObject("Offers").AddComponent<RandomKnowledge>();
        r.transform.position = new Vector2(0, 300);
        r.num = 3;
        Frames(1);
        Assert.Equal(new float[] { -96, 0, 96 }, r.knowledges.Select(k => k.transform.position.x));
        // Coffee once; HeartPiece is the fallback when nothing else can be offered.
        Assert.Equal(new[] { Knowledge.Name.Coffee, Knowledge.Name.HeartPiece, Knowledge.Name.HeartPiece },
            r.knowledges.Select(k => k.knowledgeName));
    }

    [Fact]
    public void SilverIsCollectedPulledHealsAndDoublesInASunbeam()
    {
        Run("load Level1", "frames 1");
        Crumb.Main.stats.invincible = true; // no hits (they drop silver)
        Frames(30);
        Vector2 at = Crumb.Main.transform.position;
        Coin(at);
        Frames(40);
        Assert.Equal(1, PlayerSilver.Main.amount);
        Assert.Equal("I", Object.FindObjectsOfType<SilverGUI>()[0].text.text);
        // With a CollectionPlate a coin taken in a sunbeam counts twice.
        Item(Knowledge.Name.CollectionPlate).quantity = 1;
        Object.FindObjectsOfType<Sunbeam>()[0].transform.position = at;
        Coin(at);
        Frames(40);
        Assert.Equal(3, PlayerSilver.Main.amount);
        // 20 PokerChips heal on every coin.
        Item(Knowledge.Name.PokerChip).quantity = 20;
        Crumb.Main.stats.health.min = 1;
        PlayerSilver.Main.addSilver(1);
        Assert.Equal(2, Crumb.Main.stats.health.min);
        // A BananaHammock pulls in a coin 150 away.
        Item(Knowledge.Name.BananaHammock).quantity = 1;
        PieceOfSilver far = Coin(at + new Vector2(150, 0));
        Frames(120);
        Assert.InRange(far.transform.position.x, at.x, at.x + 100);
    }

    [Fact]
    public void AreaEndLeadsThroughBetweenToTheNextOrPreviousArea()
    {
        Run("load Level1", "frames 1");
        Crumb.Main.stats.invincible = true; // no hits (they drop silver)
        Item(Knowledge.Name.Investment).quantity = 2;
        Crumb.Main.stats.stamina.min = 0;
        Crumb.Main.transform.position = new Vector2(0, 4240); // in the top exit
        Frames(40);
        Assert.Equal("Level2", Game.Scene);
        int silver = PlayerSilver.Main.amount;
        Frames(110);
        Assert.Equal("Level2", AreaController.Main.currentArea.areaName);
        Assert.Equal(Crumb.Main.stats.stamina.max, Crumb.Main.stats.stamina.min); // refilled in Between
        Assert.Equal(silver + 4, PlayerSilver.Main.amount); // Investment pays 2 a level
        // A level has no AreaDefaults: AreaController starts a climbing player at the bottom.
        Assert.False(AreaDefaults.Main);
        Assert.InRange(Crumb.Main.transform.position.x, -130, -126);
        // Level1's offers are gone from the area's lists.
        Assert.All(AreaKnowledge.Main.knowledgeObjectsInScene, k => Assert.True(k));
        // Falling, the bottom exit leads back down, to the top of Level1.
        LoopController.Main.falling = true;
        Crumb.Main.transform.position = new Vector2(256, 40); // above the bottom exit
        Frames(60);
        Assert.Equal("Level1", Game.Scene);
        Assert.Equal("Level1", AreaController.Main.currentArea.areaName);
        Assert.True(Crumb.Main.transform.position.y > 3000);
    }

    [Fact]
    public void LoopsRaiseAndPlacardsLowerLevelDifficulty()
    {
        Frames(1); // Home starts (and resets the loop)
        LoopController.Main.loopCount = 3;
        PlayerKnowledge.Main.addKnowledge(Knowledge.Name.Placard);
        PlayerKnowledge.Main.addKnowledge(Knowledge.Name.Placard);
        Run("load Level1", "frames 1");
        // Chunks fall with half the mobile difficulty: 1 + 3 / 1.5 - 2 * 0.125.
        Assert.Equal(2.75f * .5f, ChunkController.Main.standardGravity, 4);
    }

    [Fact]
    public void WithThreePlacardsALevelStillSpawnsItsRandomEnemies()
    {
        Frames(1);
        Item(Knowledge.Name.Placard).quantity = 3;
        Run("load Level1", "frames 1");
        // The EnemyController's enemies are those with no spawn point.
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => !e.spawner);
    }

    [Fact]
    public void PlacardsLowerDifficultyDownToItsFloors()
    {
        DifficultyController d = DifficultyController.Main;
        Item(Knowledge.Name.Placard).quantity = 2;
        Assert.Equal(.75f, d.getMobileDifficulty(), 4);
        Assert.Equal(.85f, d.getHazardDifficulty(), 4);
        Item(Knowledge.Name.Placard).quantity = 12;
        Assert.Equal(.25f, d.getMobileDifficulty(), 4);
        Assert.Equal(.15f, d.getHazardDifficulty(), 4);
    }

    [Fact]
    public void ProgressIsSavedOnQuitAndLoadedAtTheNextStart()
    {
        LoopController.Main.loopCount = 2;
        HighScore.score = 1234;
        Run("quit");
        HighScore.score = 0;
        Game.Start(2); // the same CRUMB_DATA folder
        Assert.Equal(1234, HighScore.score);
        Assert.Equal(2, LoopController.Main.loopCount); // loaded by LoaderArea; Home starts next frame
    }
}
