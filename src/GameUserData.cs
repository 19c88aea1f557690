/*
 * Moves saved user state between the static userData and the GameManager. SaveUserState copies
 * game values into userData and asks the native interface to save. OnUserStateUpdated copies
 * userData back into the game. In the editor, the PlayerPrefs key "savegame" holds userData as
 * JSON in place of the native store. Initializer hands this same userData instance to the native
 * interface, so both directions work on one object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using QuadaTix.Framework;
using Renrebex.Game;
using Renrebex.Sdk;
using System.Runtime.Serialization.Formatters.Binary;

public static class GameUserData {

	public static UserData userData = new UserData();

	public class UserData: UserState
	{
		[SerializeField]
		public int c;
		[SerializeField]
		public string uF = string.Empty;
		[SerializeField]
		public string uBk = string.Empty;

		public UserData() : base()
		{

		}

		public void SetInternalValues()
		{
			// GameManager values of -1 are stored as 0.
			hS = MonoSingleton<GameManager>.Instance.HighScore != -1 ? MonoSingleton<GameManager>.Instance.HighScore : 0;
			l = 0;
			c = MonoSingleton<GameManager>.Instance.CurrentCoins != -1 ? MonoSingleton<GameManager>.Instance.CurrentCoins : 0;
			uF = MonoSingleton<GameManager>.Instance.GetUnlockedFartsString();
			// A null or empty string from the getter becomes string.Empty, so the saved field is
			// never null.
			uF = !string.IsNullOrEmpty(uF) ? uF : string.Empty;
			DebugPrint.Print("set uF " + uF);

			uBk = MonoSingleton<GameManager>.Instance.GetUnlockedBackgroundsString();
			uBk = !string.IsNullOrEmpty(uBk) ? uBk : string.Empty;
			DebugPrint.Print("set uBk " + uBk);
		}
	}

	public static void OnUserStateUpdated()
	{
		if (Application.isEditor) {
			string jsonSave = PlayerPrefs.GetString("savegame");
			DebugPrint.Print(jsonSave);

			userData = JsonUtility.FromJson<UserData>(jsonSave);

			// If the parse yields null, a fresh UserData with default values is used instead.
			if (userData == null) {
				DebugPrint.Print(">>> Data is null NOT Loaded. Create new");
				userData = new UserData();
			}
		}

		MonoSingleton<GameManager>.Instance.HighScore = userData.hS;
		// LastHighScore is only seeded while it is still -1, so later updates leave it unchanged.
		if (MonoSingleton<GameManager>.Instance.LastHighScore == -1)
			MonoSingleton<GameManager>.Instance.LastHighScore = userData.hS;
		
		MonoSingleton<GameManager>.Instance.SetCurrentCoins(userData.c, false);
		MonoSingleton<GameManager>.Instance.SetUnlockedFartsFromString(userData.uF);
		MonoSingleton<GameManager>.Instance.SetUnlockedBackgroundsFromString(userData.uBk);
	}

	public static void SaveUserState(bool forceSync = false)
	{
		DebugPrint.Print("SaveUserState (force: " + forceSync + ")");

		if (userData == null)
			userData = new UserData();

		// Values are pulled from GameManager before the native save, so the saved state is
		// current.
		userData.SetInternalValues();


		Renrebex.Game.Main.NativeInterface.Application.SaveUserState(forceSync);
		
		if (Application.isEditor) {
			string jsonSave = JsonUtility.ToJson(userData);
			DebugPrint.Print(jsonSave);
			PlayerPrefs.SetString("savegame", jsonSave);
		}
	}

	public static void OpenFacebookPage()
	{
		// Skipped in the editor and when no native interface has been created.
		if (Application.isEditor || !Renrebex.Game.Main.NativeInterface)
			return;

		Renrebex.Game.Main.NativeInterface.Application.OpenFacebookPage();
	}


}
