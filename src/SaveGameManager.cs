/*
 * Keeps named save parts registered by other game code, each with load, save and reset callbacks,
 * and moves their bytes through a priority-ordered chain of IO providers. Writing builds a header
 * of part id, file version and device id, appends the part's own payload, and hands the stream to
 * every provider. Reading takes the first stream a provider returns; a part with no data, a failed
 * read or a stream from another device is reset and written back. Registering a part loads it at
 * once, and quitting the application writes all parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using DravatroSerialization;


public class SaveGameManager : Singleton<SaveGameManager>
{
  
	#region factorized interface

  /// <summary>
  /// Each constructed provider inserts itself into one static list kept sorted by ascending
  /// priority, so lower numbers are asked first on read. The base hooks return no data and do
  /// nothing, and subclasses override them.
  /// </summary>
  public class IO_Provider
  {
    /// <summary>
    /// Shared by all providers and created lazily by the first constructor.
    /// </summary>
    private static List<IO_Provider> ms_ProviderList = null;
    string m_Name;
    int m_Priority;

    protected IO_Provider ( string ao_Name, int ai_Priority )
    {
      if (ms_ProviderList == null)
        ms_ProviderList = new List<IO_Provider> ();

      m_Name = ao_Name;
      m_Priority = ai_Priority;

      // A new provider goes before the first entry with a strictly greater priority. For example,
      // with priorities [50, 100], a new 70 goes to index 1 and a new 100 is appended after the
      // existing 100.
      bool lb_Inserted = false;
      for (int i = 0; i < ms_ProviderList.Count; i++)
      {
        if (ms_ProviderList[i].m_Priority > ai_Priority)
        {
          ms_ProviderList.Insert (i, this);
          lb_Inserted = true;
          break;
        }
      }

      if (!lb_Inserted)
        ms_ProviderList.Add (this);
    }

    virtual protected MemoryStream Read ( string ao_ID )
    {
      return null;
    }

    virtual protected void Write ( string ao_ID, MemoryStream ao_Output )
    { 
    }

    virtual protected void Write_Start ()
    {
    }

    virtual protected void Write_End ()
    {
    }

    virtual protected bool HasEmptyData ( string ao_ID )
    {
      return false;
    }
 
    /// <summary>
    /// Stops at the first non-null stream. A provider that returns null but reports empty data also
    /// stops the search with null, so lower-priority providers are not asked and the caller resets
    /// the part.
    /// </summary>
    public static MemoryStream GetStream ( string ao_ID )
    {
      MemoryStream lo_Retour = null;

      if (ms_ProviderList != null)
      { 
        for (int li_Source = 0; li_Source < ms_ProviderList.Count; li_Source++)
        {
          lo_Retour = ms_ProviderList[li_Source].Read (ao_ID);
          if (lo_Retour != null)
          { 	 
            Debug.Log ("IO Provider '" + ms_ProviderList[li_Source].m_Name + "' was used to load data");
            break;
          }
          else if (ms_ProviderList[li_Source].HasEmptyData(ao_ID))
          {
            Debug.Log ("IO Provider '" + ms_ProviderList[li_Source].m_Name + "' was used to load empty data: file will be resetted.");
            break;
          }
        }	
      }  
      return lo_Retour;
    }

    /// <summary>
    /// Every provider gets the same stream in turn, so each must rewind it before reading, as the
    /// default provider does.
    /// </summary>
    public static void WriteStream ( string ao_ID, MemoryStream ao_Output )
    {
      if (ms_ProviderList != null)
        for (int li_Source = 0; li_Source < ms_ProviderList.Count; li_Source++)
        {
          ms_ProviderList[li_Source].Write (ao_ID, ao_Output);
        }
    }

    /// <summary>
    /// WriteAllData calls this with true before its writes and with false after them.
    /// </summary>
    public static void SignalMassWrite ( bool ab_Start )
    {
      if (ms_ProviderList != null)
        for (int li_Source = 0; li_Source < ms_ProviderList.Count; li_Source++)
        {
          if (ab_Start)
            ms_ProviderList[li_Source].Write_Start ();
          else
            ms_ProviderList[li_Source].Write_End ();
        }
    }
  }

  /// <summary>
  /// Created in Awake, so it is in the list before any Register call reads data.
  /// </summary>
  private class DefaultIOProvider : IO_Provider
  {
    public DefaultIOProvider ()
      : base ("default",100)
    {
    }

    override protected MemoryStream Read ( string ao_ID )
    {
      MemoryStream lo_Retour = null;
      Stream lo_ProviderStream = null;
      // A missing key and an empty stored string are both treated as no data.
      string ls_b64 = PlayerPrefs.GetString (ao_ID, string.Empty);
      if (string.IsNullOrEmpty (ls_b64))
      {
        Debug.LogWarning ("WARNING : SaveGameManager_ReadData : " + ao_ID + " doesn't exist! or first time save");
        return null;
      }
      // decrypt to a transformation memory stream
      try
      {
        byte[] lo_ArrayBytes =  System.Convert.FromBase64String(ls_b64);
        lo_ProviderStream = new MemoryStream (lo_ArrayBytes);
        lo_Retour = new MemoryStream ();
        // A decode or decrypt failure is reported as no data, which makes ReadData reset and
        // overwrite this part.
        DataTransform.Decrypt (lo_ProviderStream, lo_Retour);
      } catch (System.Exception e)
      {
        Debug.Log (e.Message);
        return null;
      }

      if (lo_ProviderStream != null)
        lo_ProviderStream.Close ();

      return lo_Retour;
    }

    override protected void Write ( string ao_ID, MemoryStream ao_Output )
    {
      MemoryStream lo_Transform = new MemoryStream ();

      // encrypt from the generated memory stream
      try
      {
        // Rewind, because earlier providers in the chain may have moved the shared stream's
        // position.
        ao_Output.Seek(0,SeekOrigin.Begin);
        DataTransform.Encrypt (ao_Output, lo_Transform);
      } catch (System.Exception e)
      {
        Debug.Log (e.Message);
        lo_Transform.Close ();
        return;
      }

			lo_Transform.Seek (0, SeekOrigin.Begin);
			string s64 = System.Convert.ToBase64String (lo_Transform.ToArray());
			// Replaces any earlier value stored under the part id.
			PlayerPrefs.SetString (ao_ID, s64);
    }

    override protected void Write_Start ()
    {
    }

    override protected void Write_End ()
    {
    }
  }

  #endregion

  public string m_SaveFileExtension = ".svg";

  
  public string m_SaveGameFolder = "savegame";
  public string m_SaveGameFileExtension = ".svg";
  //FileVersion
  public int m_FileVersion = 1;
  /// <summary>
  /// Overwritten by the version in the header of every part read, so after several reads it holds
  /// the last part's version.
  /// </summary>
  [HideInInspector]
  public int m_CurrentFileVersion = 1;

  Dictionary<string, RegisteredGameData> m_GameDataCallbackList;
  DefaultIOProvider m_DefaultIOProvider;


	/// <summary>
	/// Must run before any Register, because it creates the callback dictionary and the default
	/// provider.
	/// </summary>
	public override void Awake ()
	{
		m_DontDestroyOnLoad = true;
        base.Awake();
        m_GameDataCallbackList = new Dictionary<string, RegisteredGameData>(); 
    m_DefaultIOProvider = new DefaultIOProvider ();
    CreateDirectory();
	}



	public void Start()
	{
	}
	public override void OnDestroy()
	{  
		base.OnDestroy();
        // From here on the id-based methods have no dictionary to use.
        m_GameDataCallbackList = null;
    }

  public void OnApplicationQuit ()
  {
    WriteAllData ();
  }

  /// <summary>
  /// If execution gets past the assert, Dictionary.Add throws on a duplicate id. The part's load
  /// callback, or its reset callback when no data is stored, runs before Register returns.
  /// </summary>
  public void Register(string i_id, RegisteredGameData.Load i_load, RegisteredGameData.Save i_save, RegisteredGameData.Reset i_reset)
  {
    DRAVATRODebug.AssertFail(m_GameDataCallbackList.ContainsKey(i_id) == false, "ASSERTFAIL : GameManager_Register : " + i_id + "already register");
    m_GameDataCallbackList.Add(i_id, new RegisteredGameData(i_id, i_load, i_save, i_reset));
    ReadData(m_GameDataCallbackList[i_id]);
  }

	/// <summary>
	/// Unknown ids are ignored without a message, here and in the other id-based methods.
	/// </summary>
	public void WriteSaveGame(string i_id)
	{
		if(m_GameDataCallbackList.ContainsKey(i_id) == false)
			return;

    WriteData(m_GameDataCallbackList[i_id]);
	}

	public void ReadSaveGame(string i_id)
	{
		if(m_GameDataCallbackList.ContainsKey(i_id) == false)
			return;
	
    ReadData(m_GameDataCallbackList[i_id]);
	}

	public void ResetAllSaveGames()
	{
		foreach (KeyValuePair<string, RegisteredGameData> lcb_data in m_GameDataCallbackList)
		{
      InternalResetSaveGame(lcb_data.Value);
		}
	}

	public void ResetSaveGame(string i_id)
	{

		if(m_GameDataCallbackList.ContainsKey(i_id) == false)
			return;

    InternalResetSaveGame(m_GameDataCallbackList[i_id]);

	}

  public void SaveAllSaveGame()
  {
    WriteAllData ();
  }
  public void ReadAllSaveGame()
  {
    ReadAllData ();
  }

  public void Unregister(string i_id)
  {
    if (m_GameDataCallbackList.ContainsKey(i_id) == true)
    {
      m_GameDataCallbackList.Remove(i_id);
    }
  }

  /// <summary>
  /// Writing right after the reset makes the stored data match the reset state, so a missing or bad
  /// part is not reset again on the next read.
  /// </summary>
  void InternalResetSaveGame(RegisteredGameData i_GameData)
  {
    i_GameData.m_Reset.Invoke();
    WriteData(i_GameData);
  }


	void ReadAllData()
	{
		foreach (KeyValuePair<string, RegisteredGameData> lcb_data in m_GameDataCallbackList)
		{
      ReadData(lcb_data.Value);
		}
	}

  void CreateDirectory()
  {

  }

	/// <summary>
	/// All parts are written between one Write_Start and one Write_End on each provider.
	/// </summary>
	void WriteAllData()
	{
    CreateDirectory();
    SaveGameManager.IO_Provider.SignalMassWrite (true);
    foreach (KeyValuePair<string, RegisteredGameData> item in m_GameDataCallbackList)
    {
      WriteData(item.Value);
    }
    SaveGameManager.IO_Provider.SignalMassWrite (false);
	}

  /// <summary>
  /// Stream layout is the part id string, m_FileVersion as int, the device id string, and then
  /// whatever the save callback writes. If the header or the save callback throws, the error is
  /// logged and no provider receives the part.
  /// </summary>
  void WriteData(RegisteredGameData i_GameData)
  {
    MemoryStream lo_Output = new MemoryStream();

    try
    {
      BinaryWriter lo_BinaryWriter = new BinaryWriter(lo_Output);

      // API header
			DravatroSerializer<string>.Write (lo_BinaryWriter, i_GameData.managerId);
      DravatroSerializer<int>.Write(lo_BinaryWriter, m_FileVersion);
      DravatroSerializer<string>.Write(lo_BinaryWriter, SystemInfo.deviceUniqueIdentifier);
      i_GameData.m_Save.Invoke(lo_BinaryWriter);
      // Rewound so providers read the stream from its start.
      lo_Output.Seek(0, SeekOrigin.Begin);
      SaveGameManager.IO_Provider.WriteStream(i_GameData.managerId, lo_Output);
      lo_Output.Close();
    }
    catch (System.Exception e)
    {
      Debug.Log(e.Message);
    }
    finally
    {
      lo_Output.Close();
    }
  } 

  /// <summary>
  /// Reads the header fields in the same order WriteData writes them.
  /// </summary>
  void ReadData(RegisteredGameData i_GameData)
  {
		MemoryStream lo_Input = SaveGameManager.IO_Provider.GetStream(i_GameData.managerId);
    if(lo_Input == null)
    {
      InternalResetSaveGame(i_GameData);
      return;
    }

    try
    {
      using (BinaryReader lo_InputBinaryReader = new BinaryReader(lo_Input))
      {
        // api header
        string api_file_name = string.Empty;
        DravatroSerializer<string>.Read (lo_InputBinaryReader, ref api_file_name);
        DravatroSerializer<int>.Read(lo_InputBinaryReader, ref m_CurrentFileVersion);
        string deviceId = string.Empty;
        DravatroSerializer<string>.Read(lo_InputBinaryReader, ref deviceId);
        // Data saved on another device counts as corrupt, so the part is reset and its stored data
        // replaced.
        if (deviceId != SystemInfo.deviceUniqueIdentifier)
          throw new System.Exception("savegame must be use by the same user");

        i_GameData.m_Load.Invoke(lo_InputBinaryReader);
      }

        
    }
    catch (System.Exception e)
    {
      // Header errors and exceptions from the load callback both end up here. Because the load may
      // already be partly applied, the reset callback runs before the data is written again.
      Debug.LogWarning("ERROR : Savegame corrupted : " + i_GameData.managerId + " : " + e.Message + ".\nSave game will be resetted");
      // reset le savegame
      InternalResetSaveGame(i_GameData); 
    }
    finally
    {
      lo_Input.Close();
    }
  }

  

}
