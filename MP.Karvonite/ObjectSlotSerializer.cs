/*
 * Turns the objects in slots into byte records and back, and lists the objects an instance
 * references. ObjectSlotProcessor uses Serialize both to detect changes, by comparing against a
 * slot's stored record, and to produce the records a save appends. It uses SerializeRemoval for
 * objects that no public object reaches any more, Deserialize when loading, and
 * AddReferencedObjects to walk the object graph. Each write method has a read counterpart
 * (WriteMembers/ReadMembers, WriteMember/ReadMember, WriteValue/ReadValue) that must consume
 * exactly the fields in the same order. Class references become ids through the slots dictionary
 * when writing and become instances through slotsById when reading, so Load creates every new slot
 * before it deserializes any record.
 */
namespace MP.Karvonite {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using MP.Karvonite.PersistenceBoundaries;
    
    /// <summary>
    /// Writes and reads object records: the object id, the PersistentClass id (0 marks a removed
    /// object), the public flag, then the member count and, for each member, its id, the byte
    /// length of its value and the value. Values go by the member's TypeKind: predefined values as
    /// text, enumerations as their integer value, classes as the referenced object's id (0 for
    /// null), structures as their own members, collections and dictionaries as a count and their
    /// items, keys and values.
    /// </summary>
    internal static class ObjectSlotSerializer {
        
        /// <summary>
        /// Adds the objects the instance references through class members, collection items and
        /// dictionary keys and values, looking into structures.
        /// </summary>
        internal static void AddReferencedObjects(PersistentType persistentType, object instance, List<object> referencedObjects) {
            foreach (PersistentDataMember member in persistentType.AllMembers) {
                object value = member.GetValue(instance);
                // A null collection adds nothing; each item is judged by the first
                // CollectionItemInfo entry.
                if ((member.TypeKind == CompliantTypeKind.Collection && value != null)) {
                    foreach (object item in ((IEnumerable)(value))) {
                        AddReferencedObject(item, member.CollectionItemInfo[0].TypeKind, member.CollectionItemInfo[0].PersistentType, referencedObjects);
                    }
                }
                else if ((member.TypeKind == CompliantTypeKind.Dictionary && value != null)) {
                    // Keys use the first CollectionItemInfo entry and values the second, so a
                    // dictionary of class keys to class values adds both objects of every entry.
                    foreach (DictionaryEntry entry in ((IDictionary)(value))) {
                        AddReferencedObject(entry.Key, member.CollectionItemInfo[0].TypeKind, member.CollectionItemInfo[0].PersistentType, referencedObjects);
                        AddReferencedObject(entry.Value, member.CollectionItemInfo[1].TypeKind, member.CollectionItemInfo[1].PersistentType, referencedObjects);
                    }
                }
                else {
                    // Predefined and enumeration members reach AddReferencedObject too, but only
                    // the Class and Structure kinds add anything.
                    AddReferencedObject(value, member.TypeKind, member.MemberPersistentType, referencedObjects);
                }
            }
        }
        
        /// <summary>
        /// Reads the public flag and the member values of a record into the slot's instance.
        /// </summary>
        internal static void Deserialize(byte[] record, ObjectSlot slot, Dictionary<int, ObjectSlot> slotsById) {
            BinaryReader reader = new BinaryReader(new MemoryStream(record));
            // The object id and class id are skipped here because the slot already carries them;
            // the processor reads them directly at byte offsets 0 and 4.
            reader.ReadInt32();
            reader.ReadInt32();
            // The stored flag replaces the slot's own, so a record saved as public makes the
            // loaded object public again.
            slot.IsPublic = reader.ReadBoolean();
            ReadMembers(reader, slot.PersistentClass, slot.Instance, slotsById);
        }
        
        /// <summary>
        /// A referenced object without a saved slot is written as -1, so the record differs from
        /// any stored one until a save gives that object an id.
        /// </summary>
        internal static byte[] Serialize(ObjectSlot slot, Dictionary<object, ObjectSlot> slots) {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Fixed head, 9 bytes: for id 5, class 3 and a public object it is 05 00 00 00, 03 00
            // 00 00, 01, and then comes the member count.
            writer.Write(slot.Id);
            writer.Write(slot.PersistentClass.Id);
            writer.Write(slot.IsPublic);
            WriteMembers(writer, slot.PersistentClass, slot.Instance, slots);
            return stream.ToArray();
        }
        
        /// <summary>
        /// An 8-byte record with no public flag or members; when Load finds class id 0 it drops the
        /// slot for that id.
        /// </summary>
        internal static byte[] SerializeRemoval(int id) {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(id);
            writer.Write(0);
            return stream.ToArray();
        }
        
        private static void AddReferencedObject(object value, CompliantTypeKind typeKind, PersistentType persistentType, List<object> referencedObjects) {
            // A class reference is added even if it has been seen before; WalkObjectGraph filters
            // out visited objects.
            if ((value != null && typeKind == CompliantTypeKind.Class)) {
                referencedObjects.Add(value);
            }
            else if ((value != null && typeKind == CompliantTypeKind.Structure)) {
                // A structure has no slot of its own, so the walk looks into its members to find
                // any class references it holds.
                AddReferencedObjects(persistentType, value, referencedObjects);
            }
        }
        
        /// <summary>
        /// Arrays are made with Array.CreateInstance, other collections and dictionaries with the
        /// member's CollectionConstructorInfo.
        /// </summary>
        private static object ReadMember(BinaryReader reader, PersistentDataMember member, Dictionary<int, ObjectSlot> slotsById) {
            // Single values need no null flag here, because ReadValue reads whatever marker the
            // value kind wrote.
            if ((member.TypeKind != CompliantTypeKind.Collection && member.TypeKind != CompliantTypeKind.Dictionary)) {
                return ReadValue(reader, member.TypeKind, member.MemberType, member.MemberPredefinedType, member.MemberPersistentType, slotsById);
            }
            // Matches the presence flag that WriteMember writes first for a collection or
            // dictionary.
            if ((reader.ReadBoolean() == false)) {
                return null;
            }
            int count = reader.ReadInt32();
            CollectionItemInfo[] itemInfo = member.CollectionItemInfo;
            if ((member.TypeKind == CompliantTypeKind.Dictionary)) {
                // CollectionConstructorInfo is invoked with no arguments, so a new empty
                // dictionary is filled; each key is read before its value, in the order
                // WriteMember wrote them.
                IDictionary dictionary = ((IDictionary)(member.CollectionConstructorInfo.Invoke(null)));
                for (int i = 0; (i < count); i++) {
                    object key = ReadValue(reader, itemInfo[0].TypeKind, itemInfo[0].Type, itemInfo[0].PredefinedType, itemInfo[0].PersistentType, slotsById);
                    dictionary.Add(key, ReadValue(reader, itemInfo[1].TypeKind, itemInfo[1].Type, itemInfo[1].PredefinedType, itemInfo[1].PersistentType, slotsById));
                }
                return dictionary;
            }
            if (member.MemberType.IsArray) {
                // The element type comes from the first CollectionItemInfo entry and the length
                // from the stored count.
                Array array = Array.CreateInstance(itemInfo[0].Type, count);
                for (int i = 0; (i < count); i++) {
                    array.SetValue(ReadValue(reader, itemInfo[0].TypeKind, itemInfo[0].Type, itemInfo[0].PredefinedType, itemInfo[0].PersistentType, slotsById), i);
                }
                return array;
            }
            // A non-array collection must come back as an IList so items can be added in their
            // stored order.
            IList list = ((IList)(member.CollectionConstructorInfo.Invoke(null)));
            for (int i = 0; (i < count); i++) {
                list.Add(ReadValue(reader, itemInfo[0].TypeKind, itemInfo[0].Type, itemInfo[0].PredefinedType, itemInfo[0].PersistentType, slotsById));
            }
            return list;
        }
        
        /// <summary>
        /// Goes by member id, so a member the model no longer has is skipped.
        /// </summary>
        private static void ReadMembers(BinaryReader reader, PersistentType persistentType, object instance, Dictionary<int, ObjectSlot> slotsById) {
            // The count read here is the one stored when the record was written, which need not
            // equal the current model's member count.
            int count = reader.ReadInt32();
            for (int i = 0; (i < count); i++) {
                PersistentDataMember member = persistentType.GetMember(reader.ReadInt32());
                // The length covers only the value bytes after this field, as WriteMembers
                // back-patches it.
                int length = reader.ReadInt32();
                if ((member == null)) {
                    // An unknown member's value is skipped by its length, so the following members
                    // stay aligned.
                    reader.BaseStream.Seek(length, SeekOrigin.Current);
                }
                else {
                    member.SetValue(instance, ReadMember(reader, member, slotsById));
                }
            }
        }
        
        /// <summary>
        /// Uses TryParse where the predefined type can, so text that no longer fits the type
        /// gives the type's default value.
        /// </summary>
        private static object ReadValue(BinaryReader reader, CompliantTypeKind typeKind, Type type, PredefinedType predefinedType, PersistentType persistentType, Dictionary<int, ObjectSlot> slotsById) {
            switch (typeKind) {
                case CompliantTypeKind.PredefinedType:
                    // The null flag written by WriteValue comes before the text.
                    if ((reader.ReadBoolean() == false)) {
                        return null;
                    }
                    string text = reader.ReadString();
                    if (predefinedType.CanTryParse) {
                        bool succeeded;
                        // The success flag is ignored; a failed parse just yields what TryParse
                        // returns.
                        return predefinedType.TryParse(text, out succeeded);
                    }
                    return predefinedType.Parse(text);
                case CompliantTypeKind.Enumeration:
                    // Read as Int64 to match Convert.ToInt64 on the write side, whatever the
                    // enum's underlying type.
                    return Enum.ToObject(type, reader.ReadInt64());
                case CompliantTypeKind.Class:
                    ObjectSlot slot;
                    // An id that slotsById does not hold reads as null rather than failing.
                    slotsById.TryGetValue(reader.ReadInt32(), out slot);
                    return ((slot != null) ? slot.Instance : null);
                case CompliantTypeKind.Structure:
                    // Each read makes a fresh structure instance and fills it the same way as an
                    // object body.
                    object instance = persistentType.CreateInstance();
                    ReadMembers(reader, persistentType, instance, slotsById);
                    return instance;
            }
            // Any other kind reads nothing, mirroring WriteValue, which writes nothing for it.
            return null;
        }
        
        private static void WriteMember(BinaryWriter writer, PersistentDataMember member, object value, Dictionary<object, ObjectSlot> slots) {
            if ((member.TypeKind != CompliantTypeKind.Collection && member.TypeKind != CompliantTypeKind.Dictionary)) {
                WriteValue(writer, value, member.TypeKind, member.MemberPredefinedType, member.MemberPersistentType, slots);
                return;
            }
            // Presence flag: false ends the member here, and ReadMember then returns null.
            writer.Write((value != null));
            if ((value == null)) {
                return;
            }
            CollectionItemInfo[] itemInfo = member.CollectionItemInfo;
            // The count goes before the items, and ReadMember loops exactly that many times.
            writer.Write(((ICollection)(value)).Count);
            if ((member.TypeKind == CompliantTypeKind.Dictionary)) {
                // Enumerated as non-generic DictionaryEntry pairs, key then value for each entry.
                foreach (DictionaryEntry entry in ((IDictionary)(value))) {
                    WriteValue(writer, entry.Key, itemInfo[0].TypeKind, itemInfo[0].PredefinedType, itemInfo[0].PersistentType, slots);
                    WriteValue(writer, entry.Value, itemInfo[1].TypeKind, itemInfo[1].PredefinedType, itemInfo[1].PersistentType, slots);
                }
            }
            else {
                foreach (object item in ((IEnumerable)(value))) {
                    WriteValue(writer, item, itemInfo[0].TypeKind, itemInfo[0].PredefinedType, itemInfo[0].PersistentType, slots);
                }
            }
        }
        
        private static void WriteMembers(BinaryWriter writer, PersistentType persistentType, object instance, Dictionary<object, ObjectSlot> slots) {
            // The member count and member ids let ReadMembers match values by id instead of by
            // position.
            writer.Write(persistentType.AllMembers.Count);
            foreach (PersistentDataMember member in persistentType.AllMembers) {
                writer.Write(member.Id);
                long lengthPosition = writer.BaseStream.Position;
                // A 4-byte placeholder, overwritten once the value's length is known.
                writer.Write(0);
                WriteMember(writer, member, member.GetValue(instance), slots);
                long endPosition = writer.BaseStream.Position;
                writer.BaseStream.Position = lengthPosition;
                // Back-patch: a value of 9 bytes starting its length field at position p ends at
                // p+13, so 13 - 4 = 9 is stored.
                writer.Write(((int)((endPosition - lengthPosition) - 4)));
                writer.BaseStream.Position = endPosition;
            }
        }
        
        private static void WriteValue(BinaryWriter writer, object value, CompliantTypeKind typeKind, PredefinedType predefinedType, PersistentType persistentType, Dictionary<object, ObjectSlot> slots) {
            switch (typeKind) {
                case CompliantTypeKind.PredefinedType:
                    writer.Write((value != null));
                    if ((value != null)) {
                        // PredefinedType.Serialize produces text, which BinaryWriter stores
                        // length-prefixed for ReadString.
                        writer.Write(predefinedType.Serialize(value));
                    }
                    break;
                case CompliantTypeKind.Enumeration:
                    writer.Write(Convert.ToInt64(value));
                    break;
                case CompliantTypeKind.Class:
                    ObjectSlot slot;
                    if ((value == null)) {
                        // Null references are stored as 0.
                        writer.Write(0);
                    }
                    else {
                        // -1 marks an object with no slot or no id yet, so the record differs
                        // until a save assigns the id.
                        writer.Write(((slots.TryGetValue(value, out slot) && slot.Id != 0) ? slot.Id : -1));
                    }
                    break;
                case CompliantTypeKind.Structure:
                    // Structures are stored inline with their own member count and lengths, nested
                    // inside the enclosing member's length.
                    WriteMembers(writer, persistentType, value, slots);
                    break;
            }
        }
    }
}
