/*
 * A purchase dialog that shows a product's price and icon before a buy. SetProduct reads the price
 * from the game's purchase manager and picks the icon from the products list by id. Buy closes the
 * dialog and runs the callback; Cancel only closes it.
 */
using UnityEngine;

public class EDUIConfirmIAP : WombatElement {
	public EDIAPConfig[] products;

	private WombatLabel labelPrice;
	private SpriteRenderer iconProduct;
	private WombatButton buttonOk;
	private WombatButton buttonCancel;

	private WombatElementEventHandler callback;

	void Start () {
		this.Init();
	}

	void Awake () {
		this.Setup();
	}

	new public void Setup () {
		base.Setup();

		this.labelPrice = this.FindChild<WombatLabel>("label-price");
		this.iconProduct = this.transform.Find("icon-product").GetComponent<SpriteRenderer>();
		this.buttonOk = this.FindChild<WombatButton>("button-ok");
		this.buttonCancel = this.FindChild<WombatButton>("button-cancel");
	}

	new public void Init () {
		base.Init();

		this.buttonOk.onClick += Hook_BuyClick;
		this.buttonCancel.onClick += Hook_CancelClick;
	}

	public void SetProduct (string productId, WombatElementEventHandler callback) {
		EDIAPPriceInfo price = ((EDGame) this.manager.Game).GetIAPManager().GetPrice(productId);
		this.labelPrice.SetText(price.price + " " + price.currency);

		// Cleared first so an unknown id shows no icon rather than a previous product's icon; with
		// duplicate ids the last match wins.
		this.iconProduct.sprite = null;
		foreach (EDIAPConfig product in this.products) {
			if (product.productId == productId) {
				this.iconProduct.sprite = product.insertGraphic;
			}
		}

		this.callback = callback;
	}

	public void Hook_BuyClick (object sender, WombatInputEvent e) {
		this.Close();
		this.callback(this, new WombatElementEvent(this));
	}

	public void Hook_CancelClick (object sender, WombatInputEvent e) {
		this.Close();
	}
}
