// The SlotMachine scene: the machine the screen taps drive, its pterodactyl and reel, the panels.
using System;
using UnityEngine;

static partial class Scenes
{
	static void RegisterSlotMachine()
	{
		Scene("SlotMachine", () =>
		{
			MainCamera();
			Fader();
			PointsPanel();
			GameObject machine = Obj("SlotMachineGame", null, typeof(ScreenTap), typeof(SlotMachineController));
			Obj("Pterodactyl", machine, typeof(SlotMachinePterodactylController), typeof(Animator)).transform.localPosition = new Vector3(0f, 3f, 0f);
			// The reel's pictures in AwardKind order.
			GameObject reel = Obj("Reel", machine, typeof(lotteryController));
			foreach (string prize in Enum.GetNames(typeof(AwardKind))) Obj(prize, reel);
		});
	}
}
