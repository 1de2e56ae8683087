using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of every test: a fresh engine stand-in (no objects, empty scene, cleared PlayerPrefs and
/// resources), no network or store state left by another test, and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.EchoLogs = false;
		Host.Reset();
		PhotonNetwork.SimulateReset();
		UM_InAppPurchaseManager.Client.ResetForTest();
		PersistenceData.saveOnNextFrame = false;
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Host.PersistentDataPath);
	}

	public void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(Host.PersistentDataPath, true); } catch (IOException) { }
	}

	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
