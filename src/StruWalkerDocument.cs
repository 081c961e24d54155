/*
 * Builds an in-memory structural document and writes it to XML. A document owns models, and each
 * model owns ordered attribute definitions, entities and assemblies. Entities and assemblies store
 * their values keyed by those definitions. Serialisation walks each model, numbering entities and
 * assemblies by list position so that assemblies can refer to their members and parent by number.
 * It writes geometry, transforms and numbers in the invariant culture, so decimal points do not
 * depend on the machine's culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Applications.StruWalker
{
    /// <summary>
    /// A StruWalker document: a set of models, saved as a .bswx file.
    /// </summary>
    public class StruWalkerDocument
    {
        public enum EnggSubject { Structural }

        public enum FileFormat { Xml }

        private readonly List<StruWalkerModel> mModels = new List<StruWalkerModel>();

        public StruWalkerDocument(EnggSubject subject) { Subject = subject; }

        public EnggSubject Subject { get; }

        public IReadOnlyList<StruWalkerModel> Models { get { return mModels; } }

        public void AddModel(StruWalkerModel model) { mModels.Add(model); }

        /// <summary>
        /// Writes the whole document to the file as XML.
        /// </summary>
        public void SerializeToFile(string path, FileFormat format, AdditionalSerialisedData additionalData)
        {
            // The root carries the subject by its enum name, followed by one Model element per
            // model in the order the models were added.
            new XDocument(new XElement("StruWalkerDocument", new XAttribute("EnggSubject", Subject),
                mModels.Select(ModelToXml))).Save(path);
        }

        #region XML
        private static XElement ModelToXml(StruWalkerModel model)
        {
            // Ids are list positions: three entities get 0, 1 and 2, and assemblies are numbered
            // from 0 on their own, so an entity and an assembly can share a number.
            var entityIds = new Dictionary<Entity, int>();
            foreach (var entity in model.Entities) entityIds[entity] = entityIds.Count;
            var assemblyIds = new Dictionary<Assembly, int>();
            foreach (var assembly in model.Assemblies) assemblyIds[assembly] = assemblyIds.Count;

            // Colours are written as two hex digits each of red, green and blue, so 255, 128, 0
            // becomes #FF8000 and alpha is dropped; a parent or member outside this model has no
            // id, so its Parent attribute (null content, which XElement ignores) or Member element
            // is left out.
            return new XElement("Model",
                new XAttribute("Name", model.Name ?? string.Empty),
                new XAttribute("Source", model.Source),
                new XAttribute("Scale", Numbers(model.ModelScale.X, model.ModelScale.Y, model.ModelScale.Z)),
                model.AttributeDefinitions.Select(definition => new XElement("AttributeDefinition",
                    new XAttribute("Name", definition.Name), new XAttribute("DataType", definition.DataType.Name))),
                model.Entities.Select(entity => new XElement("Entity",
                    new XAttribute("Id", entityIds[entity]),
                    new XAttribute("Transform", MatrixToText(entity.Transform)),
                    new XAttribute("Color", string.Format("#{0:X2}{1:X2}{2:X2}", entity.DisplayColor.R, entity.DisplayColor.G, entity.DisplayColor.B)),
                    new XAttribute("DisplayFlags", entity.DisplayFlags),
                    BodyToXml(entity.Body),
                    AttributesToXml(entity))),
                model.Assemblies.Select(assembly => new XElement("Assembly",
                    new XAttribute("Id", assemblyIds[assembly]),
                    assembly.ParentAssembly != null && assemblyIds.ContainsKey(assembly.ParentAssembly)
                        ? new XAttribute("Parent", assemblyIds[assembly.ParentAssembly]) : null,
                    assembly.Entities.Where(entityIds.ContainsKey).Select(entity => new XElement("Member", new XAttribute("Entity", entityIds[entity]))),
                    AttributesToXml(assembly))));
        }

        /// <summary>
        /// Writes an empty Body element when there is no body or solid; otherwise each point as x y
        /// z and each facet as its point indices, so the points must keep the order the facets
        /// index.
        /// </summary>
        private static XElement BodyToXml(Body body)
        {
            var solid = body == null ? null : body.Solid;
            return new XElement("Body", solid == null ? null : new object[]
            {
                solid.Points.Select(point => new XElement("Point", Numbers(point.X, point.Y, point.Z))),
                solid.Facets.Select(facet => new XElement("Facet", string.Join(" ", facet)))
            });
        }

        /// <summary>
        /// Goes through the model's definitions in their order and skips values that are unset or
        /// set to null; Convert.ToString with the invariant culture writes 1.5 as 1.5 rather than
        /// 1,5.
        /// </summary>
        private static IEnumerable<XElement> AttributesToXml(ModelObject item)
        {
            return item.Model.AttributeDefinitions
                .Where(definition => item.Attributes[definition] != null)
                .Select(definition => new XElement("Attribute", new XAttribute("Name", definition.Name),
                    new XAttribute("Value", Convert.ToString(item.Attributes[definition], CultureInfo.InvariantCulture))));
        }

        /// <summary>
        /// Writes the sixteen numbers column by column, so the identity becomes 1 0 0 0 0 1 0 0 0 0
        /// 1 0 0 0 0 1 and the translation is the 13th to 15th numbers.
        /// </summary>
        private static string MatrixToText(Matrix4 matrix)
        {
            return string.Join(" ", new[] { matrix.Column1, matrix.Column2, matrix.Column3, matrix.Column4 }
                .Select(column => Numbers(column.X, column.Y, column.Z, column.W)));
        }

        /// <summary>
        /// Joins with single spaces in the invariant culture, so the decimal separator is a point
        /// whatever the machine's culture.
        /// </summary>
        private static string Numbers(params double[] values)
        {
            return string.Join(" ", values.Select(value => value.ToString(CultureInfo.InvariantCulture)));
        }
        #endregion
    }

    /// <summary>
    /// Further data to be saved with a document; the export adds none.
    /// </summary>
    public class AdditionalSerialisedData
    {
    }

    /// <summary>
    /// A model: its attribute (column) definitions, entities and assemblies.
    /// </summary>
    public class StruWalkerModel
    {
        public enum ModelSource { Revit }

        /// <summary>
        /// The list keeps definitions in the order added, which sets the attribute order in the
        /// file, while the dictionary finds them by name; both change only in
        /// AddAttributeDefinition.
        /// </summary>
        private readonly List<AttributeDefinition> mDefinitions = new List<AttributeDefinition>();
        private readonly Dictionary<string, AttributeDefinition> mDefinitionsByName = new Dictionary<string, AttributeDefinition>();
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly List<Assembly> mAssemblies = new List<Assembly>();

        public StruWalkerModel(ModelSource source)
        {
            Source = source;
            // Starts at (1, 1, 1), written as Scale 1 1 1, until a caller sets another scale.
            ModelScale = Vector3.One;
        }

        public ModelSource Source { get; }
        public string Name { get; set; }

        /// <summary>The scale from model coordinates to millimetres along each axis.</summary>
        public Vector3 ModelScale { get; set; }

        public IReadOnlyList<AttributeDefinition> AttributeDefinitions { get { return mDefinitions; } }
        public IReadOnlyList<Entity> Entities { get { return mEntities; } }
        public IReadOnlyList<Assembly> Assemblies { get { return mAssemblies; } }

        public void AddAttributeDefinition(string name, Type dataType)
        {
            var definition = new AttributeDefinition(name, dataType);
            // Dictionary.Add throws on a duplicate name before the list is touched, so the two
            // collections stay in step.
            mDefinitionsByName.Add(name, definition);
            mDefinitions.Add(definition);
        }

        /// <summary>The definition of that name, or null where there is none.</summary>
        public AttributeDefinition GetAttributeDefinition(string name)
        {
            AttributeDefinition definition;
            return mDefinitionsByName.TryGetValue(name, out definition) ? definition : null;
        }

        public void AddEntity(Entity entity) { mEntities.Add(entity); }

        public void AddAssembly(Assembly assembly) { mAssemblies.Add(assembly); }
    }

    /// <summary>
    /// The name and value type of an attribute (column) of a model.
    /// </summary>
    public class AttributeDefinition
    {
        public AttributeDefinition(string name, Type dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }
        public Type DataType { get; }
    }

    /// <summary>
    /// The attribute values of an entity or assembly, by definition; null for one never set.
    /// </summary>
    public class AttributeValues
    {
        private readonly Dictionary<AttributeDefinition, object> mValues = new Dictionary<AttributeDefinition, object>();

        /// <summary>
        /// Setting null stores null, which reads back the same as never set; a null definition, as
        /// GetAttributeDefinition gives for an unknown name, makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public object this[AttributeDefinition definition]
        {
            get
            {
                object value;
                return mValues.TryGetValue(definition, out value) ? value : null;
            }
            set { mValues[definition] = value; }
        }
    }

    /// <summary>
    /// Something of a model that carries attribute values named by the model's definitions.
    /// </summary>
    public abstract class ModelObject
    {
        protected ModelObject(StruWalkerModel model) { Model = model; }

        public StruWalkerModel Model { get; }
        public AttributeValues Attributes { get; } = new AttributeValues();

        public void SetAttribute(string name, object value)
        {
            // The name must be one added to this model with AddAttributeDefinition.
            Attributes[Model.GetAttributeDefinition(name)] = value;
        }

        /// <summary>
        /// Gives the value of the named attribute; true when that attribute is set.
        /// </summary>
        public bool GetAttribute<T>(string name, out T value)
        {
            var stored = Attributes[Model.GetAttributeDefinition(name)];
            // The return value reports whether anything is stored, not whether it is a T: a stored
            // int 5 read as double gives value 0 and true.
            value = stored is T ? (T)stored : default(T);
            return stored != null;
        }
    }

    /// <summary>
    /// A body placed in the model with a transform and colour.
    /// </summary>
    public class Entity : ModelObject
    {
        [Flags]
        public enum DisplayFlag { None = 0, Shell = 1 }

        /// <summary>
        /// Entities created without a colour show in light grey.
        /// </summary>
        public Entity(StruWalkerModel model, Body body, Matrix4 transform) : this(model, body, transform, Color.LightGray) { }

        public Entity(StruWalkerModel model, Body body, Matrix4 transform, Color displayColor) : base(model)
        {
            Body = body;
            Transform = transform;
            DisplayColor = displayColor;
        }

        /// <summary>
        /// Body and transform are fixed once built, while colour and display flags can change until
        /// the document is saved.
        /// </summary>
        public Body Body { get; }
        public Matrix4 Transform { get; }
        public Color DisplayColor { get; set; }
        public DisplayFlag DisplayFlags { get; set; }
    }

    /// <summary>
    /// A group of entities, possibly within a parent assembly.
    /// </summary>
    public class Assembly : ModelObject
    {
        private readonly List<Entity> mEntities = new List<Entity>();

        public Assembly(StruWalkerModel model) : base(model) { }

        public IReadOnlyList<Entity> Entities { get { return mEntities; } }
        /// <summary>
        /// Can name any assembly, but the Parent attribute is written only when that assembly is in
        /// the same model's list.
        /// </summary>
        public Assembly ParentAssembly { get; set; }

        /// <summary>
        /// Adds without checking for duplicates, so an entity can be in several assemblies or
        /// listed twice in one.
        /// </summary>
        public void AddEntity(Entity entity) { mEntities.Add(entity); }
    }

    /// <summary>
    /// The geometry of an entity.
    /// </summary>
    public class Body
    {
        public Body(StruWalkerModel model, FacetedSolid solid)
        {
            Model = model;
            Solid = solid;
        }

        public StruWalkerModel Model { get; }
        public FacetedSolid Solid { get; }
    }
}
