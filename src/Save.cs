/*
 * Key-value save store on PlayerPrefs: set methods stage values in memory, and save() writes every
 * staged entry and flushes. Entries live in parallel lists: toSave holds names, toSaveType holds a
 * code (0 int, 1 float, 2 string, 3 array, 4 list, 5 object), and six value lists grow together so
 * index i lines up in all of them. Getters return a staged value first and fall back to
 * PlayerPrefs. gameDatasSave and load map game state onto named entries, using the manager that
 * Awake stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrappers that give JsonUtility an object whose field holds the collection; slist carries one
/// JSON string per element when elements are stored that way.
/// </summary>
class savedArray<T> { public T[] array; public List<string> slist = new List<string>(); }
class savedList<T> { public List<T> list; public List<string> slist = new List<string>(); }
public class Save : MonoBehaviour
{
    public static Save instance;
    static Manager manager;

    /// <summary>
    /// Prefix of every PlayerPrefs key; a different salt cannot see saves written under another.
    /// </summary>
    public string salt = "s1";
    
    public List<string> toSave = new List<string>();
    public List<int> toSaveType = new List<int>(); 

    public List<int> valueInt = new List<int>();
    public List<float> valueFloat = new List<float>();
    public List<string> valueString = new List<string>();
    public List<string> ArraysValues = new List<string>();
    public List<string> ListsValues = new List<string>();
    public List<string> valueObjects = new List<string>();



    void Awake()
    {
        instance = this;
        manager = Manager.get();
    }
    void Start()
    {
       
    }

    
    /// <summary>
    /// P saves and L loads at any time.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown("p"))
        {
            save();
        }
        if (Input.GetKeyDown("l"))
        {
            load();
        }
    }

    /// <summary>
    /// Adds a default slot to all six value lists so a new entry's index is valid in each one.
    /// </summary>
    static void incraseCapity()
    {
        instance.valueInt.Add(0);
        instance.valueFloat.Add(0);
        instance.valueString.Add("");
        instance.ArraysValues.Add("");
        instance.ListsValues.Add("");
        instance.valueObjects.Add("");
    }
    

    /// <summary>
    /// Key layout is salt|typeCode|name, so Money stored as a float with salt s1 becomes
    /// "s1|1|Money".
    /// </summary>
    static string toSaveName(string name, int mode)
    {
        return string.Format("{0}|{1}|{2}", instance.salt, mode ,name);
    }

    /// <summary>
    /// A staged name is updated in its slot; a new name is appended with type code 0. The other
    /// setters follow the same pattern with their own codes.
    /// </summary>
    public static void setInt(string name, int intiger)
    {
        int index = instance.toSave.IndexOf(name);
        if (index != -1)
        {
            instance.valueInt[index] = intiger;
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(0);
            incraseCapity();
            instance.valueInt[instance.toSave.Count-1] = intiger;
        }
    }

    public static void setFloat(string name, float floating)
    {
        int index = instance.toSave.IndexOf(name);
        if (index != -1)
        {
            instance.valueFloat[index] = floating;
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(1);
            incraseCapity();
            instance.valueFloat[instance.toSave.Count - 1] = floating;
        }

       
    }

    public static void setString(string name, string str)
    {
        int index = instance.toSave.IndexOf(name);
        if (index != -1)
        {
            instance.valueString[index] = str;
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(2);
            incraseCapity();
            instance.valueString[instance.toSave.Count - 1] = str;
        }

    }

    public static void setArray<T>(string name, T[] array = null)
    {

        savedArray<T> savedArray = new savedArray<T>() { array = array };
        
        int index = instance.toSave.IndexOf(name);
        
        if (index != -1)
        {
            
            instance.ArraysValues[index] = JsonUtility.ToJson(savedArray);
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(3);
            incraseCapity();
            instance.ArraysValues[instance.toSave.Count - 1] = JsonUtility.ToJson(savedArray);
        }

    }

    public static void setList<T>(string name, List<T> list = null)
    {
        //jeśli klasa/structura
        string type = list.GetType().ToString();
        // For List<int>, ToString gives "System.Collections.Generic.List`1[System.Int32]", and
        // this keeps the text between the brackets, "System.Int32". Element types containing
        // "System." go into list directly; other elements become one JSON string each in slist.
        type = type.Substring(type.IndexOf("[") + 1, type.Length - 2 - type.IndexOf("["));

        savedList<T> savedList;

        if (type.IndexOf("System.") != -1)
        {
            savedList = new savedList<T>() { list = list };
        }
        else
        {
            savedList = new savedList<T>();
            for(int i = 0;i<list.Count;i++)
            {
                savedList.slist.Add(JsonUtility.ToJson(list[i]));
            }
        }



        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            instance.ListsValues[index] =  JsonUtility.ToJson(savedList);
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(4);
            incraseCapity();
            instance.ListsValues[instance.toSave.Count - 1] = JsonUtility.ToJson(savedList);
        }
    }

    public static void setObject<T>(string name, T obj)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            instance.valueObjects[index] = JsonUtility.ToJson(obj);
        }
        else
        {
            instance.toSave.Add(name);
            instance.toSaveType.Add(5);
            incraseCapity();
            instance.valueObjects[instance.toSave.Count - 1] = JsonUtility.ToJson(obj);
        }
    }

    public static int getInt(string name)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            return instance.valueInt[index];
        }
        else
        {
            return PlayerPrefs.GetInt(toSaveName(name,0));
        }
    }

    public static float getFloat(string name)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            return instance.valueFloat[index];
        }
        else
        {
            return PlayerPrefs.GetFloat(toSaveName(name, 1));
        }
    }

    public static string getString(string name)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            return instance.valueString[index];
        }
        else
        {
            return PlayerPrefs.GetString(toSaveName(name, 2));
        }
    }

    /// <summary>
    /// The PlayerPrefs fallback reads the key built with type code 3.
    /// </summary>
    public static T[] getArray<T>(string name)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {

            
            return JsonUtility.FromJson<savedArray<T>>(instance.ArraysValues[index]).array;
            
        }
        else
        {
            return JsonUtility.FromJson<savedArray<T>>(PlayerPrefs.GetString(toSaveName(name, 3))).array;
        }
    }

    /// <summary>
    /// A non-empty slist means elements were stored one JSON string each and are rebuilt one by
    /// one; otherwise the list field is returned as stored.
    /// </summary>
    public static List<T> getList<T>(string name)
    {
        int index = instance.toSave.IndexOf(name);

        savedList<T> g;

        if (index != -1)
        {
            g = JsonUtility.FromJson<savedList<T>>(instance.ListsValues[index]);
        }
        else
        {
            g = JsonUtility.FromJson<savedList<T>>(PlayerPrefs.GetString(toSaveName(name, 4)));
        }

        if(g.slist.Count == 0)
        {
            return g.list;
        }
        else
        {
            List<T> list = new List<T>();
            foreach(string s in g.slist)
            {
                list.Add(JsonUtility.FromJson<T>(s));
            }
            return list;
        }
    }

    public static T getObject<T>(string name)
    {
        int index = instance.toSave.IndexOf(name);

        if (index != -1)
        {
            return JsonUtility.FromJson<T>(instance.valueObjects[index]);
        }
        else
        {
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(toSaveName(name, 5)));
        }
    }
    /// <summary>
    /// True if the name is staged, or if a PlayerPrefs key exists for it under any of the six type
    /// codes.
    /// </summary>
    public static bool isset(string name)
    {
        if(instance.toSave.IndexOf(name) != -1)
        {
            return true;
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                if (PlayerPrefs.HasKey(toSaveName(name, i)))
                {
                    return true;
                }
            }
            return false;

        }
    }

    /// <summary>
    /// Writes each staged entry under its salted key from the value list its type code selects;
    /// nothing is flushed here.
    /// </summary>
    public static void saveList()
    {
        //0 - int
        //1 - float
        //2 - string
        //3 - arrary
        //4 - list

        for(int i = 0;i< instance.toSave.Count; i++)
        {
            int type = instance.toSaveType[i];
            string name = toSaveName(instance.toSave[i], type);
            
            Debug.Log(name);

            if (type == 0) { PlayerPrefs.SetInt(name, instance.valueInt[i]); }
            else if (type == 1) { PlayerPrefs.SetFloat(name, instance.valueFloat[i]); }
            else if (type == 2) { PlayerPrefs.SetString(name, instance.valueString[i]); }
            else if (type == 3) { PlayerPrefs.SetString(name, instance.ArraysValues[i]); }
            else if (type == 4) { PlayerPrefs.SetString(name, instance.ListsValues[i]); }
            else if (type == 5) { PlayerPrefs.SetString(name, instance.valueObjects[i]); }

        }
    }

    /// <summary>
    /// Game state is staged first, then written, and PlayerPrefs.Save persists it, so this order is
    /// required.
    /// </summary>
    public static void save()
    {
        gameDatasSave();

        
        

        saveList();
        PlayerPrefs.Save();
        Debug.Log("Saved");
    }

    static void gameDatasSave()
    {
        // Written straight to PlayerPrefs, not staged.
        PlayerPrefs.SetInt("HasSave", 1);
        setFloat("Money", manager.dynamicMoney);
        setInt("tutorialIndex", Manager.get().tutorialIndex);
        setInt("LockShop", Convert.ToInt32(Manager.get().lockShop));
        setInt("isTutorialActive", Convert.ToInt32(Manager.get().isTutorialActive));
        setList("unlockReceptes", Manager.get().unlockedReciptes);
        setList("magazineCounts", Magazine.instance.itemCounts);
        setList("sellItems", sell.inst.sellItems);
        setList("shopItems", Shop.instance.autoShopItemsCount);
        Buildings.instance.saveBuildings();
    }

    /// <summary>
    /// Each value is applied only when its key exists, so defaults survive a fresh game, and
    /// tutorialIndex is restored only while the tutorial is active. Since getters prefer staged
    /// values, a load after a save in the same session returns those values.
    /// </summary>
    public static void load()
    {
        if (isset("Money")) manager.dynamicMoney = getFloat("Money");
        if (isset("LockShop")) manager.lockShop = Convert.ToBoolean(getInt("LockShop"));
        if (isset("isTutorialActive")) 
        { 
            manager.isTutorialActive = Convert.ToBoolean(getInt("isTutorialActive"));  
            if(manager.isTutorialActive == true)
            {
                manager.tutorialIndex = getInt("tutorialIndex");
            }
        }
        if (isset("BuildingsDatas")) { Buildings.instance.buildings = getList<playerBuilding>("BuildingsDatas"); Buildings.instance.loadBuildings(); }
        // Replaces the list padded in Manager.Awake, so its length follows the saved data.
        if (isset("unlockReceptes")) Manager.get().unlockedReciptes = getList<bool>("unlockReceptes");
        if (isset("magazineCounts")) Magazine.instance.itemCounts = getList<int>("magazineCounts");
        if (isset("sellItems")) sell.inst.sellItems = getList<sellItem>("sellItems");
        if (isset("shopItems")) Shop.instance.autoShopItemsCount = getList<int>("shopItems");
        Debug.Log("Loaded");
    } 

   
    
}
