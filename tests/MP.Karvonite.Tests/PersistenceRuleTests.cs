/*
 * Calls PersistenceRuleHelper directly on single types, fields and properties and compares the
 * reject reason it returns, by enum name, with the one each case expects. Types are checked
 * against the persistent-type rules and the data-member context. The members of RuleFields and
 * RuleProperties are each checked in one pass, with the expected reason taken from the member's
 * name.
 */
namespace MP.Karvonite.Tests.Model {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using MP.Karvonite.PersistenceBoundaries;
    using Xunit;

    public sealed class PersistenceRuleTests {

        /// <summary>
        /// DeclaredOnly leaves inherited members out. Static and NonPublic bring in the const,
        /// static and private explicit-interface members, so their reasons are checked too.
        /// </summary>
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static |
            BindingFlags.Public | BindingFlags.NonPublic;

        [Theory]
        [InlineData(typeof(IDisposable), "Interface")]
        [InlineData(typeof(Color), "Enumeration")]
        [InlineData(typeof(EventHandler), "Delegate")]
        [InlineData(typeof(int), "PredefinedType")]
        [InlineData(typeof(List<>), "ContainsGenericParameters")]
        [InlineData(typeof(List<int>), "GenericType")]
        [InlineData(typeof(Math), "Static")]
        [InlineData(typeof(NoDefault), "NoDefaultConstructor")]
        [InlineData(typeof(Dog), "None")]
        [InlineData(typeof(Point), "None")]
        public void PersistentTypeRules(Type type, string reason) {
            // Comparing ToString() lets the InlineData name reasons as text; renaming an enum
            // member makes the matching case fail.
            Assert.Equal(reason, PersistenceRuleHelper.CanBePersistentType(type).ToString());
        }

        [Fact]
        public void DataMemberTypeRules() {
            Assert.Equal(PersistentTypeRejectReason.None, PersistenceRuleHelper.IsTypeSupported(typeof(Color), PersistenceRuleContext.DataMember));
            Assert.Equal(PersistentTypeRejectReason.None, PersistenceRuleHelper.IsTypeSupported(typeof(string), PersistenceRuleContext.DataMember));
            // A type nested in another class is refused as a data member even though it is an
            // enum; Color, declared at namespace level, passes.
            Assert.Equal(PersistentTypeRejectReason.NestedType, PersistenceRuleHelper.IsTypeSupported(typeof(Environment.SpecialFolder), PersistenceRuleContext.DataMember));
            // Anonymous types are declared in no namespace, and this is rejected with
            // InvalidNamespace.
            Assert.Equal(PersistentTypeRejectReason.InvalidNamespace, PersistenceRuleHelper.IsTypeSupported(new { A = 1 }.GetType(), PersistenceRuleContext.DataMember));
        }

        // Each member is named after the reason the rules give it (the text before '_').
        [Fact]
        public void FieldAndPropertyRules() {
            Type itemType;
            foreach (FieldInfo field in typeof(RuleFields).GetFields(Declared)) {
                // Split('_')[0] drops the suffix, so None_Array and None_List both expect None;
                // the out itemType is not checked.
                Assert.Equal(field.Name.Split('_')[0], PersistenceRuleHelper.CanBePersistentField(field, out itemType).ToString());
            }
            foreach (PropertyInfo property in typeof(RuleProperties).GetProperties(Declared)) {
                // An explicit implementation's dotted name cannot be split into a reason, so its
                // expected reason is fixed here.
                string reason = property.Name.Contains(".") ? "ExplicitInterfaceMember" : property.Name.Split('_')[0];
                Assert.Equal(reason, PersistenceRuleHelper.CanBePersistentProperty(property, out itemType).ToString());
            }
        }
    }
}
