/*
 * Declares the types that the embedded test models and the rule tests refer to. Point, Animal and
 * Dog cover each storage kind the model test checks, from predefined values through structures,
 * classes, lists, dictionaries, arrays and enums. NoDefault lacks a parameterless constructor, and
 * RuleFields and RuleProperties are read member by member through reflection.
 */
#pragma warning disable 169 // The model fields are read only through reflection.

namespace MP.Karvonite.Tests.Model {
    using System;
    using System.Collections.Generic;

    public enum Color { Red, Green }

    public struct Point {
        public int X;
        public int Y { get; set; }
    }

    public abstract class Animal {
        /// <summary>
        /// A private base-class field still appears among Dog's persistent fields, first in the
        /// list, as ModelTests expects.
        /// </summary>
        private string name;
        protected int legs;
        public Color Color { get; set; }
    }

    public class Dog : Animal {
        private List<string> tricks;
        private Dictionary<string, Animal> friends;
        private Point home;
        private Animal mother;
        private int[] codes;
        /// <summary>
        /// A private parameterless constructor is enough for PersistentTypeRules to expect None for
        /// Dog.
        /// </summary>
        private Dog() { }
        public decimal Weight { get; set; }
    }

    public class NoDefault {
        public NoDefault(int x) { }
    }

    // Each field and property is named after the reason the rules give for it (text before '_').
    public class RuleFields {
        public const int Literal = 1;
        public static int Static;
        public int[,] MultidimensionalArray;
        public int[][] JaggedArray;
        public IDisposable[] UnsupportedCollectionItemType;
        public List<IDisposable> UnsupportedCollectionItemType_List;
        public Dictionary<IDisposable, int> UnsupportedDictionaryKeyType;
        public Dictionary<int, IDisposable> UnsupportedDictionaryValueType;
        public IDisposable UnsupportedType;
        /// <summary>
        /// HashSet&lt;int&gt; is refused for not implementing IList, while List&lt;Point&gt; and
        /// SortedList&lt;string, Dog&gt; below are accepted.
        /// </summary>
        public HashSet<int> UnsupportedType_NotIList;
        public int[] None_Array;
        public List<Point> None_List;
        public SortedList<string, Dog> None_Dictionary;
        public Color None_Enum;
    }

    public interface IValue {
        int Value { get; set; }
    }

    public class RuleProperties : IValue {
        /// <summary>
        /// The reflected name of an explicit implementation contains a dot, which is how
        /// FieldAndPropertyRules recognises it.
        /// </summary>
        int IValue.Value { get; set; }
        /// <summary>
        /// Having a getter and no setter is what makes this property expect ReadOnly.
        /// </summary>
        public int ReadOnly { get { return 0; } }
        public static int Static { get; set; }
        public int[,] MultidimensionalArray { get; set; }
        public int[][] JaggedArray { get; set; }
        public List<IDisposable> UnsupportedCollectionItemType { get; set; }
        public Dictionary<IDisposable, int> UnsupportedDictionaryKeyType { get; set; }
        public Dictionary<int, IDisposable> UnsupportedDictionaryValueType { get; set; }
        public IDisposable UnsupportedType { get; set; }
        public Dictionary<string, int> None { get; set; }
    }
}
