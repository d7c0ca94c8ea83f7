using System;
using System.Collections.Generic;
using System.Reflection;
using FileHelpers;
using UnityEngine;

/// <summary>
/// A config table: tab-separated text read with FileHelpers, one TRecord per row as the record's
/// attributes say. Subclasses build their lookups in OnDataLoaded with RebuildIndexField.
/// </summary>
public class GConfigDataTable<TRecord> where TRecord : class
{
    public List<TRecord> records = new List<TRecord>();

    /// <summary>
    /// Table name; a table that no loader fills is read from Resources/Configs/name.
    /// </summary>
    protected string name;

    /// <summary>
    /// Field name to a Dictionary of field value to the first record holding it.
    /// </summary>
    Dictionary<string, object> indexes = new Dictionary<string, object>();

    public GConfigDataTable(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Replaces the records with the rows of data. Throws when the text does not fit the record.
    /// </summary>
    public void LoadFromString(string data)
    {
        records = new List<TRecord>(new FileHelperEngine<TRecord>().ReadString(data));
        indexes.Clear();
        OnDataLoaded();
    }

    public void LoadFromResources()
    {
        TextAsset textAsset = Resources.Load("Configs/" + name) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogError("Config table not found: Configs/" + name);
            return;
        }
        LoadFromString(textAsset.text);
    }

    protected virtual void OnDataLoaded()
    {
    }

    protected void RebuildIndexField<TKey>(string fieldName)
    {
        FieldInfo field = typeof(TRecord).GetField(fieldName);
        if (field == null)
        {
            indexes.Remove(fieldName);
            return;
        }
        Dictionary<TKey, TRecord> index = new Dictionary<TKey, TRecord>();
        foreach (TRecord record in records)
        {
            object key = field.GetValue(record);
            if (key != null && !index.ContainsKey((TKey)key))
            {
                index.Add((TKey)key, record);
            }
        }
        indexes[fieldName] = index;
    }

    /// <summary>
    /// Null when the field has no index of that key type or no record holds the value.
    /// </summary>
    protected TRecord FindRecordByIndex<TKey>(string fieldName, TKey value)
    {
        object found;
        TRecord record;
        Dictionary<TKey, TRecord> index = indexes.TryGetValue(fieldName, out found) ? found as Dictionary<TKey, TRecord> : null;
        if (index != null && value != null && index.TryGetValue(value, out record))
        {
            return record;
        }
        return null;
    }
}
