/*
 * Defines what the shop sells for money and what gems buy. IAP_Item_Properties derives price,
 * amount, bonus and description from the tier number in an item id, and BuildIAPItems keys the
 * items by id. BuildGemsPackList then reads that dictionary to make the gem price labels, so it
 * has to run after IAP_ItemDefinition, which the text order here ensures. ExchangeProperties gives
 * the gem price, pack count and account index of each weapon and trick button.
 */
using System.Collections.Generic;

public static partial class Constants
{
    /// <summary>
    /// Coins items count their amount in chips; Gems items count theirs in gems.
    /// </summary>
    public enum ProductType
    {
        Coins,
        Gems
    }

    /// <summary>
    /// One purchasable item. The constructor sets every field from the id, tier, product type and
    /// bonus percent, and objectID repeats itemID.
    /// </summary>
    public class IAP_Item_Properties
    {
        public string itemID;
        public string description;
        public string objectID;
        public string url;
        /// <summary>
        /// Whole cents; price and localPrice hold the same amount in dollars.
        /// </summary>
        public int priceInCents;
        public int regularCount;
        public int regularBonus;
        public ProductType productType;
        public Dictionary<string, double> price;
        public double localPrice;
        public bool valid;

        /// <summary>
        /// The number in an item id names its price tier: "N_pack" / "N_gems" costs N / 10 - 1
        /// cents and holds N chips or N / 100 gems, with a bonus that grows with the tier.
        /// </summary>
        public IAP_Item_Properties(string itemID, int tier, ProductType productType, int bonusPercent)
        {
            this.itemID = itemID;
            this.productType = productType;
            // Tier 2000 gives 2000 / 10 - 1 = 199 cents; tier 100000 gives 9999 cents.
            priceInCents = tier / 10 - 1;
            // Chips equal the tier and gems are a hundredth of it: 5000_pack holds 5000 chips,
            // while 5000_gems holds 50 gems.
            regularCount = productType == ProductType.Coins ? tier : tier / 100;
            // Integer arithmetic rounds the bonus down: 5000 chips at 10% add 500, so the
            // description is built from 5500; 50 gems at 10% add 5, and 10 gems at 0% add nothing.
            regularBonus = regularCount * bonusPercent / 100;
            description = Global.ConvertToStringWithComma(regularCount + regularBonus) + (productType == ProductType.Coins ? " chips" : " gems");
            objectID = itemID;
            // The product page address is built from the item id.
            url = "https://www.casinogame.example/facebook/products/" + itemID + ".html";
            // Only a USD price is stored, and it equals localPrice.
            price = new Dictionary<string, double> { { "USD", priceInCents / 100.0 } };
            localPrice = priceInCents / 100.0;
            // Every item built here is marked valid.
            valid = true;
        }
    }

    /// <summary>
    /// The items the shop (PurchaseManager), the wheel locks (LockWheelsManager) and the trick and
    /// weapon panels sell.
    /// </summary>
    public static Dictionary<string, IAP_Item_Properties> IAP_ItemDefinition = BuildIAPItems(
        new IAP_Item_Properties("2000_pack", 2000, ProductType.Coins, 0),
        new IAP_Item_Properties("5000_pack", 5000, ProductType.Coins, 10),
        new IAP_Item_Properties("10000_pack", 10000, ProductType.Coins, 20),
        new IAP_Item_Properties("20000_pack", 20000, ProductType.Coins, 30),
        new IAP_Item_Properties("50000_pack", 50000, ProductType.Coins, 40),
        new IAP_Item_Properties("100000_pack", 100000, ProductType.Coins, 50),
        new IAP_Item_Properties("1000_gems", 1000, ProductType.Gems, 0),
        new IAP_Item_Properties("2000_gems", 2000, ProductType.Gems, 0),
        new IAP_Item_Properties("5000_gems", 5000, ProductType.Gems, 10),
        new IAP_Item_Properties("10000_gems", 10000, ProductType.Gems, 20),
        new IAP_Item_Properties("20000_gems", 20000, ProductType.Gems, 30),
        new IAP_Item_Properties("50000_gems", 50000, ProductType.Gems, 40),
        new IAP_Item_Properties("100000_gems_1", 100000, ProductType.Gems, 50));

    /// <summary>
    /// Takes any number of items and returns them keyed by itemID.
    /// </summary>
    private static Dictionary<string, IAP_Item_Properties> BuildIAPItems(params IAP_Item_Properties[] items)
    {
        Dictionary<string, IAP_Item_Properties> all = new Dictionary<string, IAP_Item_Properties>();
        foreach (IAP_Item_Properties item in items)
        {
            // The indexer assigns rather than adds, so a later item with a repeated id replaces
            // the earlier one instead of throwing.
            all[item.itemID] = item;
        }
        return all;
    }

    /// <summary>
    /// The gem packs from small to large, with their button price text.
    /// </summary>
    public static Dictionary<string, string> IAP_GEMS_PACK_LIST = BuildGemsPackList();

    private static Dictionary<string, string> BuildGemsPackList()
    {
        Dictionary<string, string> packs = new Dictionary<string, string>();
        // Only gem items are kept; the chip packs are skipped.
        foreach (IAP_Item_Properties item in IAP_ItemDefinition.Values)
        {
            if (item.productType == ProductType.Gems)
            {
                // Formats cents as dollars with two decimals: 99 cents for 1000_gems give $0.99,
                // and 9999 cents give $99.99.
                packs[item.itemID] = string.Format("${0:0.00}", item.priceInCents / 100.0);
            }
        }
        return packs;
    }

    /// <summary>
    /// None means no button; each weapon and each trick has a 2X and a 10X button.
    /// </summary>
    public enum ExchangeBtn
    {
        None,
        Exchage_DuctTape2X,
        Exchage_DuctTape10X,
        Exchage_Whack2X,
        Exchage_Whack10X,
        Exchage_Bigdog2X,
        Exchage_Bigdog10X,
        Exchage_Ketchup2X,
        Exchage_Ketchup10X,
        Exchage_WaterBucket2X,
        Exchage_WaterBucket10X,
        Exchage_Jump2X,
        Exchage_Jump10X,
        Exchage_CatchTreat2X,
        Exchage_CatchTreat10X,
        Exchage_CatchBall2X,
        Exchage_CatchBall10X,
        Exchage_ChaseTail2X,
        Exchage_ChaseTail10X,
        Exchage_ShakeHand2X,
        Exchage_ShakeHand10X
    }

    public enum ExchangeProductType
    {
        /// <summary>
        /// Tells which enum PositionInDBArray was taken from.
        /// </summary>
        Weapon,
        Trick
    }

    public class ExchangeProperty
    {
        public string ProductName;
        public int BasePrice;
        /// <summary>
        /// PackageNum is how many packs one press buys; ProductName equals the matching reward's
        /// Name through the shared constants.
        /// </summary>
        public int PackageNum;
        /// <summary>
        /// PositionInDBArray is the weapon or trick enum value, the same as uiPosition in the
        /// strike-back and trick dictionaries.
        /// </summary>
        public int PositionInDBArray;
        public ExchangeProductType ExchangeProductType;

        public ExchangeProperty(string productName, int packageNum, int positionInDBArray, ExchangeProductType exchangeProductType)
        {
            ProductName = productName;
            PackageNum = packageNum;
            // BasePrice depends only on PackageNum: one pack gives 5 gems, and any other count
            // gives 20.
            BasePrice = packageNum == 1 ? SINGLE_PACK_GEMS : FIVE_PACKS_GEMS;
            PositionInDBArray = positionInDBArray;
            ExchangeProductType = exchangeProductType;
        }
    }

    /// <summary>
    /// These are declared after ExchangeProperty, but as constants they already have their values
    /// before any static initialiser reads them.
    /// </summary>
    private const int SINGLE_PACK_GEMS = 5;
    private const int FIVE_PACKS_GEMS = 20;

    /// <summary>
    /// Gem prices (times Global.GetPriceMultiple) of the weapon and trick packs: the 2X button buys
    /// one pack, the 10X button five (the trick and weapon panels look for packs of 1 and 5). The
    /// position is the item's count index in the account.
    /// </summary>
    public static Dictionary<ExchangeBtn, ExchangeProperty> ExchangeProperties = new Dictionary<ExchangeBtn, ExchangeProperty>
    {
        { ExchangeBtn.Exchage_DuctTape2X, new ExchangeProperty(DUCT_TAPE, 1, (int)Global.StrikeType.DuctTape, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_DuctTape10X, new ExchangeProperty(DUCT_TAPE, Global.ExchangeTrickOrWeaponPack, (int)Global.StrikeType.DuctTape, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Whack2X, new ExchangeProperty(WHACK, 1, (int)Global.StrikeType.Whack, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Whack10X, new ExchangeProperty(WHACK, Global.ExchangeTrickOrWeaponPack, (int)Global.StrikeType.Whack, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Bigdog2X, new ExchangeProperty(BIG_DOG, 1, (int)Global.StrikeType.BigDog, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Bigdog10X, new ExchangeProperty(BIG_DOG, Global.ExchangeTrickOrWeaponPack, (int)Global.StrikeType.BigDog, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Ketchup2X, new ExchangeProperty(KETCHUP, 1, (int)Global.StrikeType.KetchUp, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Ketchup10X, new ExchangeProperty(KETCHUP, Global.ExchangeTrickOrWeaponPack, (int)Global.StrikeType.KetchUp, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_WaterBucket2X, new ExchangeProperty(WATER_BUCKET, 1, (int)Global.StrikeType.WaterBucket, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_WaterBucket10X, new ExchangeProperty(WATER_BUCKET, Global.ExchangeTrickOrWeaponPack, (int)Global.StrikeType.WaterBucket, ExchangeProductType.Weapon) },
        { ExchangeBtn.Exchage_Jump2X, new ExchangeProperty(JUMP, 1, (int)Global.TrickType.Jump, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_Jump10X, new ExchangeProperty(JUMP, Global.ExchangeTrickOrWeaponPack, (int)Global.TrickType.Jump, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_CatchTreat2X, new ExchangeProperty(CATCH_TREAT, 1, (int)Global.TrickType.CatchTreat, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_CatchTreat10X, new ExchangeProperty(CATCH_TREAT, Global.ExchangeTrickOrWeaponPack, (int)Global.TrickType.CatchTreat, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_CatchBall2X, new ExchangeProperty(CATCH_BALL, 1, (int)Global.TrickType.CatchBall, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_CatchBall10X, new ExchangeProperty(CATCH_BALL, Global.ExchangeTrickOrWeaponPack, (int)Global.TrickType.CatchBall, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_ChaseTail2X, new ExchangeProperty(CHASE_TAIL, 1, (int)Global.TrickType.ChaseTail, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_ChaseTail10X, new ExchangeProperty(CHASE_TAIL, Global.ExchangeTrickOrWeaponPack, (int)Global.TrickType.ChaseTail, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_ShakeHand2X, new ExchangeProperty(SHAKE_HAND, 1, (int)Global.TrickType.ShakeHand, ExchangeProductType.Trick) },
        { ExchangeBtn.Exchage_ShakeHand10X, new ExchangeProperty(SHAKE_HAND, Global.ExchangeTrickOrWeaponPack, (int)Global.TrickType.ShakeHand, ExchangeProductType.Trick) }
    };
}
