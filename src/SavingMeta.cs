/*
 * Metadata for a save slot, stored as serialized text: ToString serializes it and Decode parses it
 * back. Decode returns a new empty instance when deserialization yields null, and null when
 * parsing throws.
 */
using ExtUI;
using Helpers.Save;
using System;
using System.Collections.Generic;

public class SavingMeta
{
    public string Name { get; set; }
    public string Team { get; set; }
    public int Position { get; set; }
    public string Finances { get; set; }
    public Date GameTime { get; set; }
    public DateTime SaveTime { get; set; }
    public DateTime StartTime { get; set; }
    public bool AutoSave { get; set; }
    public bool RaceSave { get; set; }
    public SavingType Version { get; set; }
    public List<string> Drivers { get; set; } = new List<string>();
    public bool IsDatabase { get; set; }

    public static SavingMeta Decode(string value)
    {
        try
        {
            // A null result becomes an empty object here, so callers get null only when an
            // exception was caught.
            return value.DeserializeObject<SavingMeta>() ?? new SavingMeta();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override string ToString()
    {
        return this.SerializeObject();
    }
}
