/*
 * Serializable result of a royal shop purchase. It carries the character book, the royal shop
 * state, and one stack object for each kind of holding: characters, units, weapons, guards,
 * accessories, items, jewels, training stones, seeds and tickets.
 */
namespace response
{
    [System.Serializable]
    public class response_RoyalShopBuy : ResponseBase
    {
        public trn.trn_CharacterBook trn_character_book;
        public CharacterStack trn_character_stack;
        public PlayerUnitStack trn_player_unit;
        public WeaponStack trn_weapon_stack;
        public GuardStack trn_guard_stack;
        public AccessoryStack trn_accessory_stack;
        public ItemStack trn_item_stack;
        public JewelStack trn_jewel_stack;
        public TrainingStoneStack trn_training_stone_stack;
        public SeedStack trn_seed_stack;
        public TicketStack trn_ticket_stack;
        public RoyalShop trn_royal_shop;
    }
}
