/*
 * Checks the ProgressionManager save kept in PlayerPrefs: progress and settings made in play come
 * back after a restart, a new save is written with defaults at once, damaged or foreign saves are
 * reset and rewritten, and every field survives a write and read. Stored decrypts the base64
 * PlayerPrefs string with DataTransform and reads a header of id, version and device id, leaving
 * the reader at the start of the body; Encrypted writes the same layout and encrypts it, so a body
 * can be rewrapped with another device id or altered bytes. Dump flattens the whole save into one
 * string for comparison.
 */
using System;
using System.IO;
using System.Linq;
using DravatroSerialization;
using UnityEngine;
using Xunit;

public class SaveTests
{
	const string ID = "ProgressionManager";
	static ProgressionManager PM { get { return Singleton<ProgressionManager>.Instance; } }

	static Game Close(Game g) { while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1"); return g; }

	// The part's save in PlayerPrefs, decrypted; the header read off (its device id is returned).
	static BinaryReader Stored(out string device)
	{
		MemoryStream m = new MemoryStream();
		DataTransform.Decrypt(new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(ID, string.Empty))), m);
		BinaryReader r = new BinaryReader(m);
		// The header is read in the order Encrypted writes it: id, version, device.
		string id = ""; int version = 0; device = "";
		DravatroSerializer<string>.Read(r, ref id);
		DravatroSerializer<int>.Read(r, ref version);
		DravatroSerializer<string>.Read(r, ref device);
		return r;
	}

	static int StoredCoins()
	{
		string device; int coins = -1;
		// Coins are the first value of the body.
		DravatroSerializer<int>.Read(Stored(out device), ref coins);
		// Also asserts that the save carries this device's id.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, device);
		return coins;
	}

	static string Encrypted(string device, byte[] body)
	{
		MemoryStream m = new MemoryStream(), e = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		DravatroSerializer<string>.Write(w, ID);
		DravatroSerializer<int>.Write(w, 1);
		DravatroSerializer<string>.Write(w, device);
		w.Write(body);
		// Rewinds so that Encrypt reads the stream from its start.
		m.Seek(0, SeekOrigin.Begin);
		DataTransform.Encrypt(m, e);
		return Convert.ToBase64String(e.ToArray());
	}

	static string Dump(ProgressionManager p)
	{
		return string.Join(";", p.SaveGameInfo.m_FurnitureInfo.Select(f => f.m_Unlock + "," + f.m_inBox + "," + f.m_Upgrade + "," + f.m_Color
				+ string.Concat(f.m_ColorInfos.Select(c => "," + c.m_Owned + c.m_Equipped))))
			+ "|" + string.Join(";", p.SaveGameInfo.m_CharacterInfo.Select(c => c.m_Unlock + "," + c.m_Man + "," + c.m_Hair + "," + c.m_Head + "," + c.m_Body + "," + c.m_Legs + "," + c.m_Shoes))
			+ "|" + p.Coins + "," + p.FurnitureAdded + "," + p.UpgradeSafe + "," + p.Music_ON + "," + p.Sounds_ON;
	}

	[Fact]
	public void ProgressAndCoinsAreSavedAndComeBackAtTheNextStart()
	{
		Game g = Close(Game.AtMenu().Do("tap Sofa_1\nwait 1")).Do("click Click_Color00\nwait 1\ntap Char0\nwait 1\nclick OnClick_Hair_Next\nclick OnClick_OK\nwait 1"
			+ "\nclick OnClick_Option\nwait 1\nclick Click_Music\nclick OnClick_OK\nwait 1\nclick OnClick_Play\nwait 2");
		// After 21 more seconds, dragging Char1 to the safe collects 10 coins.
		Close(Close(g).Do("wait 21")).Do("drag Char1 Safe\nwait 5");
		Assert.Equal(10, PM.Coins);
		Assert.Equal("10", Game.Open<HUDWindow>().GetComponentsInChildren<CoinsDisplay>().Single().m_Label.text);
		Assert.Single(PM.m_CallbackCoinsChange.GetInvocationList(), d => d.Target is CoinsDisplay);	// the menu's went with it
		// The coins reach the save at once, without a pause or quit.
		Assert.Equal(10, StoredCoins());
		Close(g).Do("click OnClick_Pause\nwait 1\nclick Click_Sounds\nclick OnClick_Resume\nwait 1");
		g.Host.End();

		// A restart on the same save file.
		Game.AtMenu(true);
		Assert.IsType<MainMenuWindow>(Game.Top());
		string s = Host.Show();
		Assert.Contains("Coins/m_Label: \"10\"", s);
		Assert.Contains("coins 10, furniture added 1, safe level 0, music off, sounds off", s);
		Assert.Contains("wears M_Hair_1 M_Head_0", s);
		Assert.Contains("piece Sofa_1: in its box, Pink", s);
		ProgressionManager.ColorInfo pink = PM.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Sofa_1].m_ColorInfos[(int)ColorManager.COLORS.Pink];
		Assert.True(pink.m_Owned && pink.m_Equipped);
	}

	[Fact]
	public void ANewSaveStartsFromTheDefaultsAndIsWrittenAtOnce()
	{
		Game.AtMenu();
		string s = Host.Show();
		Assert.Contains("coins 0, furniture added 0, safe level 0, music on, sounds on", s);
		Assert.Contains("resident Char0 (man) at", s);
		Assert.Contains("resident Char1 (woman) at", s);
		Assert.Contains("resident Char2 (man, locked) not in play", s);
		Assert.Contains("resident Char5 (woman, locked) not in play", s);
		// Residents past the first two start locked, with hair and head at -1.
		Assert.All(PM.SaveGameInfo.m_CharacterInfo.Skip(2), c => Assert.Equal((false, -1, -1), (c.m_Unlock, c.m_Hair, c.m_Head)));
		// The default save is already in PlayerPrefs.
		Assert.Equal(0, StoredCoins());
	}

	[Fact]
	public void ABadSaveOrOneFromAnotherDeviceIsResetAndWrittenAgain()
	{
		Game.AtMenu();
		PM.Coins = 500;
		string good = PlayerPrefs.GetString(ID, string.Empty), device;
		BinaryReader r = Stored(out device);
		byte[] body = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
		byte[] badBool = (byte[])body.Clone(); badBool[16] = 2;	// Music_ON's byte (after three tagged ints and its tag)
		// Flips one bit near the end of the encrypted bytes.
		byte[] flipped = Convert.FromBase64String(good); flipped[flipped.Length - 5] ^= 1;
		// Six bad saves: text that is no save, a short base64 string, another device's id, a body
		// cut to 40 bytes, an out-of-range bool, and one flipped bit.
		string[] saves = { "not a save!", "AAAAAAAA", Encrypted("another device", body), Encrypted(device, body.Take(40).ToArray()),
			Encrypted(device, badBool), Convert.ToBase64String(flipped) };
		// Rewrapping the unchanged body reproduces the stored string exactly, so each bad save
		// differs from a good one only where it was altered.
		Assert.Equal(good, Encrypted(device, body));
		foreach (string bad in saves)
		{
			PlayerPrefs.SetString(ID, bad);
			Game.AtMenu(true);
			// Each restart resets the 500 coins to 0 and writes the reset save back.
			Assert.Equal(0, PM.Coins);
			Assert.Equal(0, StoredCoins());
		}
	}

	[Fact]
	public void EveryFieldOfThePartIsReadBackAsWritten()
	{
		Game.AtMenu();
		// A fixed seed, so a failure repeats run after run.
		System.Random rnd = new System.Random(4);
		foreach (ProgressionManager.FurnitureInfo f in PM.SaveGameInfo.m_FurnitureInfo)
		{
			f.m_Unlock = rnd.Next(2) == 0; f.m_inBox = rnd.Next(2) == 0; f.m_Upgrade = rnd.Next(2) == 0;
			f.m_Color = new Color((float)rnd.NextDouble(), (float)rnd.NextDouble(), (float)rnd.NextDouble(), (float)rnd.NextDouble());
			foreach (ProgressionManager.ColorInfo c in f.m_ColorInfos) { c.m_Owned = rnd.Next(2) == 0; c.m_Equipped = rnd.Next(2) == 0; }
		}
		foreach (ProgressionManager.CharacterInfo c in PM.SaveGameInfo.m_CharacterInfo)
		{
			c.m_Unlock = rnd.Next(2) == 0; c.m_Man = rnd.Next(2) == 0;
			c.m_Hair = rnd.Next(9); c.m_Head = rnd.Next(9); c.m_Body = rnd.Next(9); c.m_Legs = rnd.Next(9); c.m_Shoes = rnd.Next(9);
		}
		PM.FurnitureAdded = 3; PM.UpgradeSafe = 2; PM.Music_ON = false; PM.Sounds_ON = false; PM.Coins = 77;
		string written = Dump(PM);
		ProgressionManager.SaveInfo before = PM.SaveGameInfo;
		Singleton<SaveGameManager>.Instance.WriteSaveGame(ID);
		Singleton<SaveGameManager>.Instance.ReadSaveGame(ID);
		// Reading builds a new SaveInfo, so the dumps compare read-back values and not the same
		// object.
		Assert.NotSame(before, PM.SaveGameInfo);
		Assert.Equal(written, Dump(PM));
	}
}
