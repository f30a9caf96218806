/*
 * Model types for the storage tests: Item has a field for each primitive kind, an enum, a struct,
 * self references, an array, lists, a dictionary and a property; Special checks that subclasses
 * keep their type.
 */
namespace MP.Karvonite.Tests.Store {
    using System.Collections.Generic;

    /// <summary>
    /// Backed by short, with a negative member.
    /// </summary>
    public enum Shade : short { Light = 1, Dark = -7 }

    public struct Spot {
        public int X;
        public Item Link;
    }

    public class Item {
        public bool B; public byte U8; public sbyte I8; public char C; public short I16; public ushort U16;
        public int I32; public uint U32; public long I64; public ulong U64; public float F; public double D;
        public decimal M; public string S;
        public Shade Shade;
        public Spot Spot;
        public Item Ref;
        public int[] Numbers;
        public List<string> Tags;
        public List<Item> Children;
        public List<Spot> Spots;
        public Dictionary<Shade, Item> Map;
        public int Age { get; set; }
    }

    public class Special : Item {
        public string Extra;
    }
}
