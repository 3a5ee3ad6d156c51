using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DungeonTests
{
	ITestOutputHelper o;
	public DungeonTests(ITestOutputHelper o) { this.o = o; }

	[Theory]
	[InlineData("Crypt", 1)]
	[InlineData("Den", 1)]
	[InlineData("Sanctum", 1)]
	[InlineData("Crypt", 3)]
	[InlineData("Den", 3)]
	[InlineData("Sanctum", 3)]
	public void Scratch(string fl, int tier)
	{
		EDGame game = GameScene.Start(2f);
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.IncreaseStatGold(5000);
		foreach (string f in new[] { fl, fl, fl })
		{
			EDFloor floor = game.ConstructFloor(Resources.Load("Floors/" + f) as GameObject);
			EDFloorBehaviourUnits u = floor.GetComponent<EDFloorBehaviourUnits>();
			for (int r = 0; r < 3; r++)
			{
				GameObject p = u.unitPool[r];
				for (int t = 1; t < tier; t++) p = p.GetComponent<EDActorManagable>().upgradesTo;
				u.SetCurrentSpawn(floor.SetActorSpawn(p, r), true, true);
			}
		}
		HashSet<EDActorBase> seen = new HashSet<EDActorBase>();
		for (int i = 0; i < 12; i++)
		{
			for (int k = 0; k < 450; k++) { PlayerLoop.Frame(); foreach (EDFloor f in game.GetFloors()) foreach (EDActorBase a in f.GetAllActors()) if (a.GetComponent<EDActorAIPlunder>() != null && seen.Add(a)) { EDActorBase aa = a; a.onDeliveryEnterFloorRegion += (x, e) => o.WriteLine("  event " + aa.GetInstanceID() + " " + aa.CurrentFloor().name + " region " + aa.CurrentRegion() + " x " + aa.X() + " t " + Time.time); } foreach (EDFloor f in game.GetFloors()) foreach (EDActorBase a in f.GetAllActors()) if (a.SelectedAI is EDActorAIAbilityDescend ) o.WriteLine("plunder ph " + a.GetComponent<EDActorAIPlunder>().phase + " x " + a.X() + " region " + a.CurrentRegion() + " " + "descend " + a.GetInstanceID() + a.name + " floor " + (a.CurrentFloor() == null ? "null" : a.CurrentFloor().name + a.CurrentFloor().level) + " listed@" + f.level + " y " + a.Y() + " ph " + a.SelectedAI.phase + " errs " + PlayerLoop.Errors.Count); }
			string s = "t=" + Time.time + " gold " + game.statGold + " mana " + game.statMana + " town " + game.StatTownHealth() + " :";
			foreach (EDFloor f in game.GetFloors()) foreach (EDActorBase a in f.GetAllActors()) s += " " + a.name + (a.dead ? "(dead)" : "") + "@" + f.level + "[" + (a.SelectedAI == null ? "-" : a.SelectedAI.GetType().Name.Replace("EDActorAI","")) + "]";
			o.WriteLine(s);
		}
		foreach (var e in PlayerLoop.Errors) o.WriteLine(e.ToString());
		Assert.Empty(PlayerLoop.Errors);
	}
}
