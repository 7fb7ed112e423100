/*
 * The two Create_Item overloads pack either a shop entry, or a cash entry with its store price,
 * into an array for Create, which builds the prefab and calls Set_Data. Set_Data tells the two
 * apart by the type in slot 0, and either way stores the id that Get_ID returns to the buy
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the shop: an item with its price, or a pack of golden balls with the store's price. Its buy button
/// hands it to Btn_BuyEvent.
/// </summary>
public class Item_Shop_Item : BaseItemFrame
{
	[SerializeField]
	private Text _nameLabel;
	[SerializeField]
	private Text _priceLabel;

	public Item_Event Btn_BuyEvent;

	private int _id;

	public int Get_ID()
	{
		return _id;
	}

	public void OnClickBuyButton()
	{
		if (Btn_BuyEvent != null)
			Btn_BuyEvent(this);
	}

	public override void Set_Data(object[] item_data)
	{
		// The as cast yields null for a cash entry, which then falls through to the second branch.
		static_shop_item_item shopItem = item_data[0] as static_shop_item_item;
		if (shopItem != null)
		{
			_id = shopItem.id;
			// Only the first entry of each list is shown: what the item gives, and its price as a
			// cost type and an amount.
			_nameLabel.text = Util.TypeIdCountToLocale(new TypeIdCount(shopItem.cost_type_list[0], shopItem.cost_id_list[0], shopItem.cost_amount_list[0]));
			_priceLabel.text = Util.TypeIdCountToLocale(new TypeIdCount(shopItem.buy_type[0], 0, shopItem.buy_count[0]));
			return;
		}
		static_cash_item cash = (static_cash_item)item_data[0];
		payment price = (payment)item_data[1];
		_id = cash.cash_id;
		// A pack shows its base plus bonus quantity, so 100 and 20 show as 120, followed by the
		// localized currency word.
		_nameLabel.text = string.Format("{0} {1}", cash.cash_quantity + cash.bonus_quantity, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.cash_locale, 1));
		_priceLabel.text = string.Format("{0} {1}", price.priceValue, price.currencyCode);
	}

	private static Item_Shop_Item Create(object[] item_data, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_shop_item", false) as GameObject;
		Item_Shop_Item item = obj.GetComponent<Item_Shop_Item>();
		item.Set_Data(item_data);
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}

	public static Item_Shop_Item Create_Item(static_shop_item_item data, Transform parent, Vector3 position, Vector3 scale)
	{
		return Create(new object[] { data }, parent, position, scale);
	}

	public static Item_Shop_Item Create_Item(static_cash_item data, payment price, Transform parent, Vector3 position, Vector3 scale)
	{
		return Create(new object[] { data, price }, parent, position, scale);
	}
}
