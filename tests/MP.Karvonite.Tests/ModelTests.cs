/*
 * Builds ObjectSpace instances from persistence models embedded as resources in the KarvoniteTests
 * assembly and checks what PersistenceModel reports. The good model's Guid, persistent types and
 * per-class field and property lists are compared with the types in ModelTypes, along with how
 * each member of Dog is classified. Models that break the rules must fail in the constructor with
 * PersistenceModelException and a fixed message. Bad names, a missing model and duplicate ids must
 * surface as some ArgumentException.
 */
namespace MP.Karvonite.Tests.Model {
    using System;
    using System.Linq;
    using MP.Karvonite.PersistenceBoundaries;
    using Xunit;

    public sealed class ModelTests {

        [Fact]
        public void LoadsEmbeddedModelAndAnswersAboutIt() {
            PersistenceModel model = new ObjectSpace("ModelGood", "KarvoniteTests").PersistenceModel;

            Assert.Equal(new Guid("2c1f6a7e-5b0d-4c49-9a53-6f1d3e8b7a10"), model.Guid);
            // Order matters: Assert.Equal compares the two sequences element by element.
            Assert.Equal(new[] { typeof(Animal), typeof(Dog), typeof(Point) }, model.GetPersistentTypes());
            // Inherited members first, each class in its declared order.
            Assert.Equal(new[] { "name", "legs", "tricks", "friends", "home", "mother", "codes" },
                model.GetPersistentFields(typeof(Dog)).Select(f => f.Name));
            // Animal's Color comes before Dog's Weight, the same base-first order as the fields.
            Assert.Equal(new[] { "Color", "Weight" }, model.GetPersistentProperties(typeof(Dog)).Select(p => p.Name));
            Assert.Equal("X", model.GetPersistentFields(typeof(Point)).Single().Name);
            Assert.Equal("Y", model.GetPersistentProperties(typeof(Point)).Single().Name);
            // A type the model does not contain gives an empty list rather than an exception.
            Assert.Empty(model.GetPersistentFields(typeof(string)));

            // How each member of Dog is stored.
            Assert.Equal(new[] {
                    CompliantTypeKind.PredefinedType, CompliantTypeKind.PredefinedType, CompliantTypeKind.Collection,
                    CompliantTypeKind.Dictionary, CompliantTypeKind.Structure, CompliantTypeKind.Class,
                    CompliantTypeKind.Collection, CompliantTypeKind.Enumeration, CompliantTypeKind.PredefinedType },
                model.Classes.Find(typeof(Dog)).AllMembers.Select(m => m.TypeKind).ToArray());
            // Its item info holds string at index 0 and Animal at index 1, matching
            // Dictionary<string, Animal>: key first, then value.
            PersistentDataMember friends = model.Classes.Find(typeof(Dog)).GetMember(7);
            Assert.Same(model.Classes.Find(typeof(Animal)), friends.CollectionItemInfo[1].PersistentType);
            Assert.Equal(typeof(string), friends.CollectionItemInfo[0].PredefinedType.Type);
            Assert.Null(model.Classes.Find(typeof(Dog)).GetMember(10).CollectionConstructorInfo);
        }

        [Theory]
        [InlineData("ModelHasErrors")]
        [InlineData("ModelUnknownType")]
        [InlineData("ModelMissingField")]
        [InlineData("ModelNoDefaultConstructor")]
        [InlineData("ModelStructureAsClass")]
        [InlineData("ModelMemberTypeMissing")]
        public void RefusesModelThatBreaksTheRules(string modelName) {
            // Validation runs inside the ObjectSpace constructor, so an invalid model never yields
            // a usable space. Each resource named above breaks a different rule, and all share one
            // message.
            PersistenceModelException exception = Assert.Throws<PersistenceModelException>(() => new ObjectSpace(modelName, "KarvoniteTests"));
            Assert.Equal("The persistence model contains validation errors.", exception.Message);
        }

        // A duplicate id fails on Dictionary.Add (PersistenceModel.CheckIds), a missing resource
        // on the null stream.
        [Theory]
        [InlineData(null, "KarvoniteTests")]
        [InlineData("ModelGood", " ")]
        [InlineData("ModelGood", "KarvoniteTests, Version=1.0.0.0")]
        [InlineData("ModelMissing", "KarvoniteTests")]
        [InlineData("ModelDuplicateId", "KarvoniteTests")]
        public void RefusesBadNamesAndDuplicateIds(string modelName, string assemblyName) {
            // ThrowsAny also accepts derived types, such as the ArgumentNullException a null name
            // may raise, where Throws<ArgumentException> would demand that exact type.
            Assert.ThrowsAny<ArgumentException>(() => new ObjectSpace(modelName, assemblyName));
        }
    }
}
