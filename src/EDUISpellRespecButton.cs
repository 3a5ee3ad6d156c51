/*
 * Shows the spell book's respec price in the "label-cost" child label and, on click, charges that
 * price and resets the assigned slot's level.
 */
using UnityEngine;

public class EDUISpellRespecButton : WombatButton {

  private WombatLabel labelCost;
  private EDUISpellBook spellBook;
  private int index = -1;

  private void Start() {
    Init();
  }

  private void Awake() {
    Setup();
  }

  public void Setup() {
    base.Setup();
    labelCost = FindChild<WombatLabel>("label-cost");
  }

  public void Init() {
    base.Init();

    this.onClick += (object sender, WombatInputEvent e) => {
      EDGame game = (EDGame)this.manager.Game;

      // SpendCost runs before the index check, so the price is charged even while no slot is
      // assigned (index still -1).
      if (game.SpendCost(spellBook.respecCost) && index > -1) {
        spellBook.Respec(spellBook.LockSlotToLevel(index), true);
      }
    };
  }

  public void SetCost(EDCostConfig cost) {
    labelCost.SetText(cost.crystals);
  }

  public void SetSpellBook(EDUISpellBook book, int idx) {
    spellBook = book;
    index = idx;
    SetCost(book.respecCost);
  }

}
