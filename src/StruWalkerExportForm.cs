using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TALLENEX.Applications.StruWalker.Controls;
using TALLENEX.Shared.DatabaseAccess;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Geometry.SolidModel;
using TALLENEX.Shared.Utility;
using WinForms = System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinProgressBar;
using Area = TALLENEX.Shared.Utility.Area;
using Color = System.Drawing.Color;

namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    /// <summary>
    /// The Export form is used to display a progress bar while the Export is being performed.  It is expected that it will only be on screen for a
    /// few seconds therefore this doesn't really give much of a visual indication of progress.
    /// </summary>
    public partial class StruWalkerExportForm : WinForms.Form
    {
        private UIDocument mRevitDocument;
        private StruWalkerDocument mStruWalkerDocument;
        private StruWalkerModel mModel;
        private readonly HashSet<string> mProcessedIDs = new HashSet<string>();
        private double mLengthScaleFactor = 304.8;    // scale length into millimetres
        private double mAreaScaleFactor = 304.8 * 304.8;
        private double mVolumeScaleFactor = 304.8 * 304.8 * 304.8;

        private FamilyToBIMReview objecttypeconvertor;
        public StruWalkerExportForm()
        {
            InitializeComponent();
            mDetailLabel.Text = Resources.AddinStrings.StruWalkerProgressFormCaption;
            objecttypeconvertor = new FamilyToBIMReview();
            objecttypeconvertor.ReadFromFile("BIMReviewPluginConversions.xml");
        }

        public StruWalkerExportForm(UIDocument revitDocument) : this() { mRevitDocument = revitDocument; }

        /// <summary>
        /// Create a STruWalker document from the Revit elements.
        /// </summary>
        /// <param name="elementList"></param>
        private void CreateStruWalkerDocument(IList<Element> elementList)
        {
            // create the Document - set the Enginering Subject to Structural
            mStruWalkerDocument = new StruWalkerDocument(StruWalkerDocument.EnggSubject.Structural);

            // create the model
            mModel = new StruWalkerModel(StruWalkerModel.ModelSource.Revit) { Name = mRevitDocument.Document.Title };

            // create the attribute (column) definitions for the model
            CreateAttributeDefintions();

            var progressStepSize = (elementList.Count / 90) + 1;
            var elementCount = 0;
            // create a set of model entities from the Revit elements, skipping elements of the excluded category.
            foreach (var item in
                elementList.Where(element => element.Category == null || element.Category.Id.IntegerValue != -2003400))
            {
                ProcessElement(item, null);
                elementCount = elementCount + 1;
                if ((elementCount % progressStepSize) == 0)
                {
                    mProgressBar.Value += 1;
                    Update();
                    Refresh();
                }
            }

            MarkModelEntities();

            MarkModelAssemblies();

            mProgressBar.Value += 100 - mProgressBar.Value;
            Update();
            Refresh();

            // set the scale of the model - this is apparently needed so the LadsRenderStyles can be applied correctly
            mModel.ModelScale = mLengthScaleFactor * Vector3.One;
            mStruWalkerDocument.AddModel(mModel);
            // get a copy of all entities in the document
            foreach (var item in mStruWalkerDocument.Models.SelectMany(x => x.Entities))
            {
                // set the display flags for the entities to be shell - this gives the ideal view initially.
                item.DisplayFlags = Entity.DisplayFlag.Shell;
            }
        }
        /// <summary>
        /// Create the standard attribute definitions for the model.
        /// </summary>
        private void CreateAttributeDefintions()
        {
            mModel.AddAttributeDefinition("UniqueElementID", typeof(string));
            mModel.AddAttributeDefinition("ElementID", typeof(int));
            mModel.AddAttributeDefinition("Category", typeof(string));
            mModel.AddAttributeDefinition("TypeID", typeof(int));
            mModel.AddAttributeDefinition("Family", typeof(string));
            mModel.AddAttributeDefinition("Mark", typeof(string));
            mModel.AddAttributeDefinition("Description", typeof(string));
            mModel.AddAttributeDefinition("PartID", typeof(string));
            mModel.AddAttributeDefinition("ElementType", typeof(string));
            mModel.AddAttributeDefinition("length", typeof(Length));
            mModel.AddAttributeDefinition("width", typeof(Length));
            mModel.AddAttributeDefinition("height", typeof(Length));
            mModel.AddAttributeDefinition("area", typeof(Area));
            mModel.AddAttributeDefinition("volume", typeof(Volume));
            mModel.AddAttributeDefinition("perimeter", typeof(Length));
            mModel.AddAttributeDefinition("size", typeof(double));
            mModel.AddAttributeDefinition("overallheight", typeof(Length));
            mModel.AddAttributeDefinition("overallwidth", typeof(Length));
        }

        private void PopulateRequiredAttributes(Entity entity)
        {
            // ensure all attribute columns exist in each entity - prevents null errors further down
            object temp;
            if (!entity.GetAttribute("length", out temp)) entity.SetAttribute("length", (Length)0);
            if (!entity.GetAttribute("width", out temp)) entity.SetAttribute("width", (Length)0);
            if (!entity.GetAttribute("height", out temp)) entity.SetAttribute("height", (Length)0);
            if (!entity.GetAttribute("area", out temp)) entity.SetAttribute("area", (Area)0);
            if (!entity.GetAttribute("volume", out temp)) entity.SetAttribute("volume", (Volume)0);
            if (!entity.GetAttribute("perimeter", out temp)) entity.SetAttribute("perimeter", (Length)0);
            if (!entity.GetAttribute("size", out temp)) entity.SetAttribute("size", (double)0);
            if (!entity.GetAttribute("overallheight", out temp)) entity.SetAttribute("overallheight", (Length)0);
            if (!entity.GetAttribute("overallwidth", out temp)) entity.SetAttribute("overallwidth", (Length)0);
            if (!entity.GetAttribute("Category", out temp)) entity.SetAttribute("Category", string.Empty);
            if (!entity.GetAttribute("Family", out temp)) entity.SetAttribute("Family", string.Empty);
            if (!entity.GetAttribute("Description", out temp)) entity.SetAttribute("Description", string.Empty);
        }
        private void PopulateRequiredAttributes(Assembly assembly)
        {
            // ensure all attribute columns exist in each entity - prevents null errors further down
            object temp;
            if (!assembly.GetAttribute("length", out temp)) assembly.SetAttribute("length", (Length)0);
            if (!assembly.GetAttribute("width", out temp)) assembly.SetAttribute("width", (Length)0);
            if (!assembly.GetAttribute("height", out temp)) assembly.SetAttribute("height", (Length)0);
            if (!assembly.GetAttribute("area", out temp)) assembly.SetAttribute("area", (Area)0);
            if (!assembly.GetAttribute("volume", out temp)) assembly.SetAttribute("volume", (Volume)0);
            if (!assembly.GetAttribute("perimeter", out temp)) assembly.SetAttribute("perimeter", (Length)0);
            if (!assembly.GetAttribute("size", out temp)) assembly.SetAttribute("size", (double)0);
            if (!assembly.GetAttribute("overallheight", out temp)) assembly.SetAttribute("overallheight", (Length)0);
            if (!assembly.GetAttribute("overallwidth", out temp)) assembly.SetAttribute("overallwidth", (Length)0);
            if (!assembly.GetAttribute("Category", out temp)) assembly.SetAttribute("Category", string.Empty);
            if (!assembly.GetAttribute("Family", out temp)) assembly.SetAttribute("Family", string.Empty);
            if (!assembly.GetAttribute("Description", out temp)) assembly.SetAttribute("Description", string.Empty);
        }

        /// <summary>
        /// Process a Revit element to extract Entities from it and then create them in the STruWalker document.  Those Revit elements
        /// that are handled are FamilyInstances, Extrusions, Sweepes, Hosted Objects. Any other element type is processed to try and extract
        /// geometry from them.
        /// </summary>
        /// <param name="element">The element to process.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void ProcessElement(Element element, Assembly parentAssembly)
        {
            if (element != null && !mProcessedIDs.Contains(element.UniqueId))
            {
                GeometryElement geoElement = null;

                // only process element types the plugin understands
                if (element is FamilyInstance)
                {
                    AddFamilyInstance((FamilyInstance)element, ref geoElement, parentAssembly);
                }
                else if (element is TopographySurface)
                {
                    AddTopologicalEntity(element, ref geoElement);
                }
                else if (element is Wall && ((Wall)element).CurtainGrid != null)
                {
                    AddCurtainWallAssembly((Wall)element, ref geoElement, true, parentAssembly);
                }
                else if (element is Extrusion || element is Sweep || element is HostObject || element is MEPSystem ||
                         element is Autodesk.Revit.DB.Structure.Rebar || element is Wall)
                {
                    AddElementEntity(element, ref geoElement, parentAssembly);
                }
                else if (element is Group)
                {
                    // handle group - recursively process all elements within the group
                    ProcessGroup((Group)element, parentAssembly);
                }
                else if (element is ImportInstance)
                {
                    Instance instance = element as Instance;
                    if (instance != null)
                    {
                        AddInstanceEntity(instance, ref geoElement, parentAssembly);
                    }
                }       
                else
                {
                    AddMiscElementEntity(element, ref geoElement, parentAssembly);
                }
            }
        }

        /// <summary>
        /// Process a Revit group to produce an Assembly in the STruWalker model.
        /// </summary>
        /// <param name="elementGroup">The element group.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void ProcessGroup(Group elementGroup, Assembly parentAssembly)
        {
            // create a new Assembly to represent the group, within its parent assembly (if any)
            var assembly = new Assembly(mModel);
            assembly.ParentAssembly = parentAssembly;

            // recursively process each member of the group adding anything it creates to the new assembly
            foreach (Element groupMember in elementGroup.Members)
            {
                ProcessElement(groupMember, assembly);
            }

            // add required default parameters
            PopulateRequiredAttributes(assembly);

            // get information about group
            assembly.SetAttribute("UniqueElementID", elementGroup.UniqueId);
            assembly.SetAttribute("ElementID", elementGroup.Id.IntegerValue);
            assembly.SetAttribute("Category", elementGroup.Category != null ? elementGroup.Category.Name : string.Empty);
            assembly.SetAttribute("TypeID", elementGroup.GetTypeId().IntegerValue);
            assembly.SetAttribute("Family", elementGroup.Name);
            assembly.SetAttribute("Description", string.Format("{0} - {1}", elementGroup.Category != null ? elementGroup.Category.Name : string.Empty, elementGroup.Name));
            if(elementGroup.Category != null)
            {
                assembly.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(elementGroup.Name));
            }
            else
            {
                assembly.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
            }
            // process parameters, adding them to Assembly
            foreach (Autodesk.Revit.DB.Parameter param in elementGroup.Parameters)
            {
                AddParameterValue(param, assembly);
            }

            // extract group length (if set)
            var lengthParameter = elementGroup.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
            if (lengthParameter != null)
            {
                var length = lengthParameter.AsDouble();
                assembly.SetAttribute("length", (Length)(length * 304.8));
            }
            else
            {
                lengthParameter = elementGroup.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                if (lengthParameter != null)
                {
                    var length = lengthParameter.AsDouble();
                    assembly.SetAttribute("length", (Length)(length * 304.8));
                }
            }

            // add assembly to the STruWalker model
            mModel.AddAssembly(assembly);

            // record Revit element ID
            mProcessedIDs.Add(elementGroup.UniqueId);
        }

        /// <summary>
        /// Adds a family instance to STruWalker. Family instances may be made up of multiple geometry entities.
        /// If the family instance has sub components then these are recursively processed and their entities
        /// added to an Assembly representing the family instance.  NOTE components created from the family editor
        /// cannot be replicated with this code and will produce invalid results.
        /// </summary>
        /// <param name="instance">The family instance.</param>
        /// <param name="referenceElement">The Revit geometry element for the family instance.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void AddFamilyInstance(FamilyInstance instance, ref GeometryElement referenceElement, Assembly parentAssembly)
        {
            // setup options for extracting geometry information
            var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            options.ComputeReferences = false;
            options.DetailLevel = DetailLevels.Fine;

            // get the geometry for the instance
            var geometry = instance.get_Geometry(options);
            if (geometry != null)
            {
                // set the reference element for the geometry elements to the family instance
                referenceElement = instance.get_Geometry(options);

                // create an assembly if the family instance has components, the family instance often just a "container" for other
                // items so title the new assembly
                Assembly assembly = null;
                if (instance.SubComponents != null && instance.SubComponents.Size > 0)
                {
                    assembly = new Assembly(mModel);

                    // for each of the components recursively add the associated entities
                    foreach (Element component in instance.SubComponents)
                    {
                        if (!mProcessedIDs.Contains(component.UniqueId))
                        {
                            ProcessElement(component, assembly);
                        }
                    }
                }

                // extract geometry from instance
                var solid = new FacetedSolid();
                var geometryObjects = geometry.Objects;
                var meshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);

                // extract materials from family instance
                solid = CreateSolid(meshes, ref referenceElement);
                var materials = new List<Autodesk.Revit.DB.Material>();
                var mtlSet = instance.Materials.ForwardIterator();
                while (mtlSet.MoveNext())
                {
                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                }

                // create the body
                if (solid != null)
                {
                    var body = new Body(mModel, solid);

                    // create the entity
                    Entity entity = null;
                    if (materials.Count > 0)
                    {
                        var material = materials.First();
                        if (material != null)
                        {
                            entity = new Entity(mModel, body, Matrix4.Identity,
                                Color.FromArgb(material.Color.Red, material.Color.Green, material.Color.Blue));
                        }
                    }
                    else
                    {
                        entity = new Entity(mModel, body, Matrix4.Identity);
                    }

                    // add required default parameters
                    PopulateRequiredAttributes(entity);

                    // get information about group object is part of
                    entity.SetAttribute("UniqueElementID", instance.UniqueId);
                    entity.SetAttribute("ElementID", instance.Id.IntegerValue);
                    entity.SetAttribute("Category", instance.Category.Name);
                    entity.SetAttribute("TypeID", instance.GetTypeId().IntegerValue);
                    entity.SetAttribute("Family", instance.Name);
                    entity.SetAttribute("Description", string.Format("{0} - {1}", instance.Category.Name, instance.Name));
                    entity.SetAttribute("PartID", instance.Symbol.Id.ToString());
                    if (instance.Category != null)
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(instance.Name));
                    }
                    else
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }

                    // begin adding parameters
                    foreach (Autodesk.Revit.DB.Parameter param in instance.Parameters)
                    {
                        AddParameterValue(param, entity);
                    }

                    // extract entity length (if set)
                    Length previousLength = new Length();
                    var lengthParameter = instance.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                    if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                    {
                        var length = lengthParameter.AsDouble();
                        entity.SetAttribute("length", (Length)(length * 304.8));
                    }
                    else
                    {
                        lengthParameter = instance.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                        if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                        {
                            var length = lengthParameter.AsDouble();
                            entity.SetAttribute("length", (Length)(length * 304.8));
                        }
                    }

                    // add the entity to the given parent assembly (if applicable)
                    // NOTE IT SHOULD NOT BE ADDED TO STRUWALKER MODEL - THE ASSEMBLY WILL BE ADDED TO THE MODEL LATER.
                    if (assembly != null)
                    {
                        assembly.AddEntity(entity);
                        assembly.ParentAssembly = parentAssembly;
                        mModel.AddAssembly(assembly);
                    }
                    else
                    {
                        if (parentAssembly != null)
                            parentAssembly.AddEntity(entity);
                    }

                    // add the entity locally
                    mModel.AddEntity(entity);

                    // record Revit element ID
                    mProcessedIDs.Add(instance.UniqueId);
                }
            }
        }

        /// <summary>
        /// Adds a instance entity to STruWalker.
        /// </summary>
        /// <param name="instance">The family instance.</param>
        /// <param name="referenceElement">The Revit geometry element for the family instance.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void AddInstanceEntity(Instance instance, ref GeometryElement referenceElement, Assembly parentAssembly)
        {
            // setup options for extracting geometry information
            var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            options.ComputeReferences = false;
            options.DetailLevel = DetailLevels.Fine;

            // get the geometry for the instance
            var geometry = instance.get_Geometry(options);
            if (geometry != null)
            {
                // set the reference element for the geometry elements to the family instance
                referenceElement = instance.get_Geometry(options);

                // extract geometry from instance
                var solid = new FacetedSolid();
                var geometryObjects = geometry.Objects;
                var meshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);

                // extract materials from family instance
                solid = CreateSolid(meshes, ref referenceElement);
                var materials = new List<Autodesk.Revit.DB.Material>();
                var mtlSet = instance.Materials.ForwardIterator();
                while (mtlSet.MoveNext())
                {
                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                }

                // create the body
                if (solid != null)
                {
                    var body = new Body(mModel, solid);

                    // create the entity
                    Entity entity = null;
                    if (materials.Count > 0)
                    {
                        var material = materials.First();
                        if (material != null)
                        {
                            entity = new Entity(mModel, body, Matrix4.Identity,
                                Color.FromArgb(material.Color.Red, material.Color.Green, material.Color.Blue));
                        }
                    }
                    else
                    {
                        entity = new Entity(mModel, body, Matrix4.Identity);
                    }

                    // add required default parameters
                    PopulateRequiredAttributes(entity);

                    // get information about group object is part of
                    entity.SetAttribute("UniqueElementID", instance.UniqueId);
                    entity.SetAttribute("ElementID", instance.Id.IntegerValue);
                    entity.SetAttribute("Category", instance.Category.Name);
                    entity.SetAttribute("TypeID", instance.GetTypeId().IntegerValue);
                    entity.SetAttribute("Family", instance.Name);
                    entity.SetAttribute("Description", string.Format("{0} - {1}", instance.Category.Name, instance.Name));
                    if (instance.Category != null)
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(instance.Name));
                    }                    
                    else
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }

                    // begin adding parameters
                    foreach (Autodesk.Revit.DB.Parameter param in instance.Parameters)
                    {
                        AddParameterValue(param, entity);
                    }

                    // extract entity length (if set)
                    Length previousLength = new Length();
                    var lengthParameter = instance.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                    if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                    {
                        var length = lengthParameter.AsDouble();
                        entity.SetAttribute("length", (Length)(length * 304.8));
                    }
                    else
                    {
                        lengthParameter = instance.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                        if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                        {
                            var length = lengthParameter.AsDouble();
                            entity.SetAttribute("length", (Length)(length * 304.8));
                        }
                    }

                    // add the entity to the given parent assembly (if applicable)
                    if (parentAssembly != null)
                        parentAssembly.AddEntity(entity);

                    // add the entity locally
                    mModel.AddEntity(entity);

                    // record Revit element ID
                    mProcessedIDs.Add(instance.UniqueId);
                }
            }
        }

        /// <summary>
        /// Adds a family instance to STruWalker as separate entities (not used).
        /// </summary>
        /// <param name="instance">The family instance.</param>
        /// <param name="referenceElement">The Revit geometry element for the family instance.</param>
        private void AddFamilyInstanceEntities(FamilyInstance instance, ref GeometryElement referenceElement)
        {
            // setup options for extracting geometry information
            var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            options.ComputeReferences = false;
            options.DetailLevel = DetailLevels.Fine;

            // get the geometry for the instance
            var geometry = instance.get_Geometry(options);
            if (geometry != null)
            {
                var bodyList = new List<Body>();

                for (int loop = 0; loop < geometry.Objects.Size; loop++)
                {
                    // construct geometry elements
                    var geomInstance = geometry.Objects[loop] as GeometryInstance;
                    if (geomInstance != null)
                    {
                        referenceElement = geomInstance.GetInstanceGeometry();

                        foreach (GeometryObject item in referenceElement.Objects)
                        {
                            FacetedSolid solid = null;
                            if (item is Solid)
                            {
                                CreateSolid(ref solid, item, ref referenceElement);
                            }
                            else if (item is Mesh)
                            {
                                solid = CreateMesh(item, ref referenceElement);
                            }

                            if (solid != null)
                            {
                                bodyList.Add(new Body(mModel, solid));
                            }
                        }
                    }
                    else
                    {
                        var geomObject = geometry.Objects[loop];

                        FacetedSolid solid = null;
                        if (geomObject is Solid)
                        {
                            CreateSolid(ref solid, geomObject, ref referenceElement);
                        }
                        else if (geomObject is Mesh)
                        {
                            solid = CreateMesh(geomObject, ref referenceElement);
                        }

                        if (solid != null)
                        {
                            bodyList.Add(new Body(mModel, solid));
                        }
                    }
                }

                var materials = new List<Autodesk.Revit.DB.Material>();
                var mtlSet = instance.Materials.ForwardIterator();
                while (mtlSet.MoveNext())
                {
                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                }

                if (bodyList.Count() > 1)
                {
                    // combine into an assembly instead
                    var assembly = new Assembly(mModel);

                    // add each item in body list as a seperate entity
                    var trans = Matrix4.Identity;
                    for (int loop = 0; loop < bodyList.Count(); loop++)
                    {
                        var entity = new Entity(mModel, bodyList[loop], trans);

                        if (loop < instance.Materials.Size)
                        {
                            // process the material and use material color for the entity color
                            ProcessEntityMaterial(materials[loop], entity);
                        }

                        entity.SetAttribute("Family", string.Format("{0}_{1}", instance.Name, (loop + 1)));

                        // apparently this is needed for the Revit Tree;
                        PopulateRequiredAttributes(entity);

                        assembly.AddEntity(entity);

                        mModel.AddEntity(entity);
                    }

                    assembly.SetAttribute("UniqueElementID", instance.UniqueId);
                    assembly.SetAttribute("ElementID", instance.Id.IntegerValue);
                    assembly.SetAttribute("Category", instance.Category.Name);
                    assembly.SetAttribute("TypeID", instance.GetTypeId().IntegerValue);
                    assembly.SetAttribute("Family", instance.Name);
                    assembly.SetAttribute("Description", string.Format("{0} - {1}", instance.Category.Name, instance.Name));
                    if (instance.Category != null)
                    {
                        assembly.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(instance.Name));
                    }
                    else
                    {
                        assembly.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }

                    foreach (Autodesk.Revit.DB.Parameter param in instance.Parameters)
                    {
                        AddParameterValue(param, assembly);
                    }

                    // extract family length (if set)
                    Length previousLength = new Length();
                    var lengthParameter = instance.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                    if (lengthParameter != null && !assembly.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                    {
                        var length = lengthParameter.AsDouble();
                        assembly.SetAttribute("length", (Length)(length * 304.8));
                    }
                    else
                    {
                        lengthParameter = instance.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                        if (lengthParameter != null && !assembly.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                        {
                            var length = lengthParameter.AsDouble();
                            assembly.SetAttribute("length", (Length)(length * 304.8));
                        }
                    }

                    // apparently this is needed for the Revit Tree
                    PopulateRequiredAttributes(assembly);

                    mModel.AddAssembly(assembly);

                    // record Revit element ID
                    mProcessedIDs.Add(instance.UniqueId);
                }
                else
                {
                    // add each item in body list as an entity of its own
                    var trans = Matrix4.Identity;
                    for (int loop = 0; loop < bodyList.Count(); loop++)
                    {
                        var entity = new Entity(mModel, bodyList[loop], trans);

                        if (loop < instance.Materials.Size)
                        {
                            // process the material and use material color for the entity color
                            ProcessEntityMaterial(materials[loop], entity);
                        }

                        entity.SetAttribute("UniqueElementID", instance.UniqueId);
                        entity.SetAttribute("ElementID", instance.Id.IntegerValue);
                        entity.SetAttribute("Category", instance.Category.Name);
                        entity.SetAttribute("TypeID", instance.GetTypeId().IntegerValue);
                        entity.SetAttribute("Family", instance.Name);
                        entity.SetAttribute("Description", string.Format("{0} - {1}", instance.Category.Name, instance.Name));

                        foreach (Autodesk.Revit.DB.Parameter param in instance.Parameters)
                        {
                            AddParameterValue(param, entity);
                        }

                        // extract family length (if set)
                        Length previousLength = new Length();
                        var lengthParameter = instance.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                        if (lengthParameter != null && !entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                        {
                            var length = lengthParameter.AsDouble();
                            entity.SetAttribute("length", (Length)(length * 304.8));
                        }
                        else
                        {
                            lengthParameter = instance.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                            if (lengthParameter != null && !entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                            {
                                var length = lengthParameter.AsDouble();
                                entity.SetAttribute("length", (Length)(length * 304.8));
                            }
                        }

                        // apparently this is needed for the Revit Tree
                        PopulateRequiredAttributes(entity);

                        mModel.AddEntity(entity);

                        // record Revit element ID
                        mProcessedIDs.Add(instance.UniqueId);
                    }
                }
            }
        }

        /// <summary>
        /// Add a topological entity to the model (see Roof for an example).
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="referenceElement">The reference element.</param>
        private void AddTopologicalEntity(Element element, ref GeometryElement referenceElement)
        {
            // setup options for extracting geometry information
            var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            options.ComputeReferences = false;
            options.DetailLevel = DetailLevels.Fine;

            // get the geometry for the instance
            referenceElement = element.get_Geometry(options);
            if (referenceElement == null)
                return;

            var objects = referenceElement.Objects;
            if (objects.Size == 1)
            {
                var materials = new List<Autodesk.Revit.DB.Material>();
                var mtlSet = element.Materials.ForwardIterator();
                while (mtlSet.MoveNext())
                {
                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                }

                var body = new Body(mModel, CreateMesh(objects[0], ref referenceElement));
                if (body != null)
                {
                    // create the entity
                    var entity = new Entity(mModel, body, Matrix4.Identity);

                    if (element.Materials.Size >= 1)
                    {
                        // process the material and use material color for the entity color
                        ProcessEntityMaterial(materials[0], entity);
                    }

                    entity.SetAttribute("UniqueElementID", element.UniqueId);
                    entity.SetAttribute("ElementID", element.Id.IntegerValue);
                    entity.SetAttribute("Category", element.Category.Name);
                    entity.SetAttribute("TypeID", element.GetTypeId().IntegerValue);
                    entity.SetAttribute("Family", element.Name);
                    entity.SetAttribute("Description", string.Format("{0} - {1}", element.Category.Name, element.Name));
                    if (element.Category != null)
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                    }
                    else
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }

                    foreach (Autodesk.Revit.DB.Parameter param in element.Parameters)
                    {
                        AddParameterValue(param, entity);
                    }

                    // apparently this is needed for the Revit Tree
                    PopulateRequiredAttributes(entity);

                    mModel.AddEntity(entity);

                    // record Revit element ID
                    mProcessedIDs.Add(element.UniqueId);
                }
            }
        }

        /// <summary>
        /// Add an element to STruWalker as a single entity.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void AddElementEntity(Element element, ref GeometryElement referenceElement, Assembly parentAssembly)
        {
            //  setup options for extracting geometry information
            var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
            options.ComputeReferences = false;
            options.DetailLevel = DetailLevels.Fine;

            // get the geometry for the instance
            referenceElement = element.get_Geometry(options);
            if (referenceElement == null)
                return;

            // get the transform to be applied
            var transform = Matrix4.Identity;
            var location = element.Location;
            if (location is LocationPoint)
            {
                var locationPoint = location as LocationPoint;
                if (locationPoint != null)
                {
                    var point = locationPoint.Point;
                    transform.Translation = new Vector3(point.X, point.Y, point.Z);
                }
            }
            // get the colour details for the item
            var materials = new List<Autodesk.Revit.DB.Material>();
            var mtlSet = element.Materials.ForwardIterator();
            while (mtlSet.MoveNext())
            {
                materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
            }

            var body = CreateBodyFromGeometry(referenceElement, ref transform, ref referenceElement);
            if (body != null)
            {
                // create the entity
                var entity = new Entity(mModel, body, transform);

                if (element.Materials.Size >= 1)
                {
                    // process the material and use material color for the entity color
                    ProcessEntityMaterial(materials[0], entity);
                }

                PopulateRequiredAttributes(entity);
                entity.SetAttribute("UniqueElementID", element.UniqueId);
                entity.SetAttribute("ElementID", element.Id.IntegerValue);
                entity.SetAttribute("Category", element.Category != null ? element.Category.Name : string.Empty);
                entity.SetAttribute("TypeID", element.GetTypeId().IntegerValue);
                entity.SetAttribute("Family", element.Name);
                entity.SetAttribute("Description", string.Format("{0} - {1}", element.Category != null ? element.Category.Name : string.Empty, element.Name));
                if (element.Category != null)
                {
                    entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                }
                else
                {
                    entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                }
                foreach (Autodesk.Revit.DB.Parameter param in element.Parameters)
                {
                    AddParameterValue(param, entity);
                }

                // extract entity length (if set)
                Length previousLength = new Length();
                var lengthParameter = element.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                {
                    var length = lengthParameter.AsDouble();
                    entity.SetAttribute("length", (Length)(length * 304.8));
                }
                else
                {
                    lengthParameter = element.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                    if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                    {
                        var length = lengthParameter.AsDouble();
                        entity.SetAttribute("length", (Length)(length * 304.8));
                    }
                }

                // extract entity height (if set)  - for walls
                if (element is Wall)
                {
                    Length previousHeight = new Length();
                    var heightParameter = ((Wall)element).get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    if (heightParameter != null && entity.GetAttribute("height", out previousHeight) && previousHeight.Millimeters == 0)
                    {
                        var height = heightParameter.AsDouble();
                        entity.SetAttribute("height", (Length)(height * 304.8));
                    }
                }

                if (parentAssembly != null)
                {
                    parentAssembly.AddEntity(entity);
                }
                mModel.AddEntity(entity);

                // record Revit element ID
                mProcessedIDs.Add(element.UniqueId);
            }
        }

        /// <summary>
        /// Add a miscellaneous element to STruWalker as a single entity.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void AddMiscElementEntity(Element element, ref GeometryElement referenceElement, Assembly parentAssembly)
        {
            if (element.Category != null)
            {
                //  setup options for extracting geometry information
                var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
                options.ComputeReferences = false;
                options.DetailLevel = DetailLevels.Fine;

                // get the geometry for the instance
                switch (element.Category.Id.IntegerValue)
                {
                    case -2000120:
                    case -2000126:
                    case -2000175:
                        {
                            // extract geometry from instance
                            var geometry = element.get_Geometry(options);
                            if (geometry != null)
                            {
                                referenceElement = element.get_Geometry(options);
                                FacetedSolid solid = new FacetedSolid();
                                var geometryObjects = geometry.Objects;
                                var meshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);
                                solid = CreateSolid(meshes, ref referenceElement);

                                var materials = new List<Autodesk.Revit.DB.Material>();
                                var mtlSet = element.Materials.ForwardIterator();
                                while (mtlSet.MoveNext())
                                {
                                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                                }
                                // create the body
                                if (solid != null)
                                {
                                    var body = new Body(mModel, solid);

                                    // create the entity
                                    Entity entity = null;
                                    if (materials.Count > 0)
                                    {
                                        var material = materials.First();
                                        if (material != null)
                                        {
                                            entity = new Entity(mModel, body, Matrix4.Identity,
                                                Color.FromArgb(material.Color.Red, material.Color.Green, material.Color.Blue));
                                        }
                                    }
                                    else
                                    {
                                        entity = new Entity(mModel, body, Matrix4.Identity);
                                    }

                                    // add required default parameters
                                    PopulateRequiredAttributes(entity);

                                    entity.SetAttribute("UniqueElementID", element.UniqueId);
                                    entity.SetAttribute("ElementID", element.Id.IntegerValue);
                                    entity.SetAttribute("Category", element.Category.Name);
                                    entity.SetAttribute("TypeID", element.GetTypeId().IntegerValue);
                                    entity.SetAttribute("Family", element.Name);
                                    entity.SetAttribute("Description", string.Format("{0} - {1}", element.Category.Name, element.Name));
                                    if (element.Category != null)
                                    {
                                            entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(element.Name));
                                    }
                                    else
                                    {
                                            entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                                    }
                                    foreach (Autodesk.Revit.DB.Parameter param in element.Parameters)
                                    {
                                        AddParameterValue(param, entity);
                                    }

                                    // extract family length (if set)
                                    Length previousLength = new Length();
                                    var lengthParameter = element.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                                    if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                                    {
                                        var length = lengthParameter.AsDouble();
                                        entity.SetAttribute("length", (Length)(length * 304.8));
                                    }
                                    else
                                    {
                                        lengthParameter = element.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                                        if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                                        {
                                            var length = lengthParameter.AsDouble();
                                            entity.SetAttribute("length", (Length)(length * 304.8));
                                        }
                                    }

                                    if (parentAssembly != null)
                                    {
                                        parentAssembly.AddEntity(entity);
                                    }
                                    mModel.AddEntity(entity);

                                    // record Revit element ID
                                    mProcessedIDs.Add(element.UniqueId);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the curtain wall to STruWalker.
        /// </summary>
        /// <param name="wall">The wall.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <param name="singleItem">If true place in a single entity , else as an assembly of bodies.</param>
        /// <param name="parentAssembly">The parent assembly.</param>
        private void AddCurtainWallAssembly(Wall wall, ref GeometryElement referenceElement, bool singleItem, Assembly parentAssembly)
        {
            // extract the curtain grid element
            var curtainGrid = wall.CurtainGrid;

            if (singleItem)
            {
                var options = mRevitDocument.Application.Application.Create.NewGeometryOptions();
                options.ComputeReferences = false;
                options.DetailLevel = DetailLevels.Fine;

                // extract all geometry from child elements to place in a single enitity
                IEnumerable<Autodesk.Revit.DB.Mesh> meshes = null;
                GeometryElement geometry = null;
                foreach (Mullion mullion in curtainGrid.Mullions) // extract geometry from the Curtain Grid mullions (think the mullions are 2d representations for tables)
                {
                    geometry = mullion.get_Geometry(options);
                    referenceElement = mullion.get_Geometry(options);
                    var geometryObjects = geometry.Objects;
                    if (meshes == null)
                    {
                        meshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);
                    }
                    else
                    {
                        var tempMeshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);
                        if (tempMeshes != null)
                            meshes = meshes.Concat(tempMeshes);
                    }

                    // record Revit element ID
                    mProcessedIDs.Add(mullion.UniqueId);
                }
                foreach (FamilyInstance panel in curtainGrid.Panels) // extract geometry from the Curtain Grid panels
                {
                    geometry = panel.get_Geometry(options);
                    referenceElement = panel.get_Geometry(options);
                    var geometryObjects = geometry.Objects;
                    if (meshes == null)
                    {
                        meshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);
                    }
                    else
                    {
                        var tempMeshes = RetrieveRevitMeshes(geometry.Objects, ref geometryObjects);
                        if (tempMeshes != null)
                            meshes = meshes.Concat(tempMeshes);
                    }

                    // record Revit element ID
                    mProcessedIDs.Add(panel.UniqueId);
                }

                // extract materials from family instance
                var materials = new List<Autodesk.Revit.DB.Material>();
                var mtlSet = wall.Materials.ForwardIterator();
                while (mtlSet.MoveNext())
                {
                    materials.Add((Autodesk.Revit.DB.Material)mtlSet.Current);
                }

                var solid = CreateSolid(meshes, ref referenceElement);
                if (solid != null)
                {
                    // create the body
                    var body = new Body(mModel, solid);

                    // create the entity
                    Entity entity = null;
                    if (materials.Count > 0)
                    {
                        var material = materials.First();
                        if (material != null)
                        {
                            entity = new Entity(mModel, body, Matrix4.Identity,
                                Color.FromArgb(material.Color.Red, material.Color.Green, material.Color.Blue));
                        }
                    }
                    else
                    {
                        entity = new Entity(mModel, body, Matrix4.Identity);
                    }

                    // add required default parameters
                    PopulateRequiredAttributes(entity);

                    entity.SetAttribute("UniqueElementID", wall.UniqueId);
                    entity.SetAttribute("ElementID", wall.Id.IntegerValue);
                    entity.SetAttribute("Category", wall.Category.Name);
                    entity.SetAttribute("TypeID", wall.GetTypeId().IntegerValue);
                    entity.SetAttribute("Family", wall.Name);
                    entity.SetAttribute("Description", string.Format("{0} - {1}", wall.Category.Name, wall.Name));
                    if (wall.Category != null)
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(wall.Name));
                    }
                    else
                    {
                        entity.SetAttribute("ElementType", objecttypeconvertor.ConvertRevitFamilyToBIMReview(string.Empty));
                    }
                    foreach (Autodesk.Revit.DB.Parameter param in wall.Parameters)
                    {
                        AddParameterValue(param, entity);
                    }

                    // extract wall length (if set)
                    Length previousLength = new Length();
                    var lengthParameter = wall.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                    if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                    {
                        var length = lengthParameter.AsDouble();
                        entity.SetAttribute("length", (Length)(length * 304.8));
                    }
                    else
                    {
                        lengthParameter = wall.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);
                        if (lengthParameter != null && entity.GetAttribute("length", out previousLength) && previousLength.Millimeters == 0)
                        {
                            var length = lengthParameter.AsDouble();
                            entity.SetAttribute("length", (Length)(length * 304.8));
                        }
                    }

                    // extract wall height (if set)
                    Length previousHeight = new Length();
                    var heightParameter = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                    if (heightParameter != null && entity.GetAttribute("height", out previousHeight) && previousHeight.Millimeters == 0)
                    {
                        var height = heightParameter.AsDouble();
                        entity.SetAttribute("height", (Length)(height * 304.8));
                    }

                    if (parentAssembly != null)
                    {
                        parentAssembly.AddEntity(entity);
                    }
                    mModel.AddEntity(entity);

                    // record Revit element ID
                    mProcessedIDs.Add(wall.UniqueId);
                }
            }
            else
            {
                // create an assembly to store all of the items
                var assembly = new Assembly(mModel);

                foreach (Mullion mullion in curtainGrid.Mullions) // extract geometry from the Curtain Grid mullions (think the mullions are 2d representations for tables)
                {
                }
                foreach (Panel panel in curtainGrid.Panels) // extract geometry from the Curtain Grid panels
                {
                }
            }
        }

        /// <summary>
        /// Process the entity material.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="entity">The entity.</param>
        private void ProcessEntityMaterial(Autodesk.Revit.DB.Material material, Entity entity)
        {
            if (material != null)
            {
                entity.DisplayColor = Color.FromArgb(material.Color.Red, material.Color.Green, material.Color.Blue);
            }
        }

        /// <summary>
        /// Adds the parameter value to the entity.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="entity">The entity.</param>
        private void AddParameterValue(Autodesk.Revit.DB.Parameter param, Entity entity)
        {
            var name = param.Definition.Name.ToLower();

            // adjust some names to be consistent for the filres to work
            if (name == "mark")
            {
                name = "Revit " + name;
            }

            var definition = mModel.GetAttributeDefinition(name);
            if (definition == null)
            {
                Type dataType = null;
                switch (param.Definition.ParameterType.ToString())
                {
                    case "YesNo":
                        dataType = typeof(bool);
                        break;
                    case "Length":
                        dataType = typeof(Length);
                        break;
                    case "Area":
                        dataType = typeof(Area);
                        break;
                    case "Volume":
                        dataType = typeof(Volume);
                        break;
                    case "Text":
                    case "URL":
                        dataType = typeof(string);
                        break;
                    case "Integer":
                        dataType = typeof(int);
                        break;
                    case "Number":
                    case "Angle":
                    case "Stress":
                    case "Slope":
                    case "Force":
                    case "LinearForce":
                    case "AreaForce":
                        dataType = typeof(double);
                        break;
                    default:
                        // parameters of any other type are not exported
                        return;
                }

                // add the attribute definition to the model
                mModel.AddAttributeDefinition(name, dataType);
            }

            // get the definition record
            if (definition == null)
            {
                definition = mModel.GetAttributeDefinition(name);
            }

            // decide on the data type and allocate the value accordingly
            if (definition.DataType == typeof(bool))
            {
                entity.SetAttribute(name, param.AsValueString() == "Yes" ? true : false);
            }
            else if (definition.DataType == typeof(int))
            {
                entity.SetAttribute(name, param.AsInteger());
            }
            else if (definition.DataType == typeof(double))
            {
                entity.SetAttribute(name, param.AsDouble());
            }
            else if (definition.DataType == typeof(Length))
            {
                entity.SetAttribute(name, (Length)(param.AsDouble() * mLengthScaleFactor));
            }
            else if (definition.DataType == typeof(Area))
            {
                entity.SetAttribute(name, (Area)(param.AsDouble() * mAreaScaleFactor));
            }
            else if (definition.DataType == typeof(Volume))
            {
                entity.SetAttribute(name, (Volume)(param.AsDouble() * mVolumeScaleFactor));
            }
            else
            {
                entity.SetAttribute(name, param.AsString() ?? param.AsValueString() ?? string.Empty);
            }
        }

        /// <summary>
        /// Adds the parameter value to the assembly.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="assembly">The assembly.</param>
        private void AddParameterValue(Autodesk.Revit.DB.Parameter param, Assembly assembly)
        {
            var name = param.Definition.Name.ToLower();

            // adjust some names to be consistent for the filres to work
            if (name == "mark")
            {
                name = "Revit " + name;
            }

            var definition = mModel.GetAttributeDefinition(name);
            if (definition == null)
            {
                Type dataType = null;
                switch (param.Definition.ParameterType.ToString())
                {
                    case "YesNo":
                        dataType = typeof(bool);
                        break;
                    case "Length":
                        dataType = typeof(Length);
                        break;
                    case "Area":
                        dataType = typeof(Area);
                        break;
                    case "Volume":
                        dataType = typeof(Volume);
                        break;
                    case "Text":
                    case "URL":
                        dataType = typeof(string);
                        break;
                    case "Integer":
                        dataType = typeof(int);
                        break;
                    case "Number":
                    case "Angle":
                    case "Stress":
                    case "Slope":
                    case "Force":
                    case "LinearForce":
                    case "AreaForce":
                        dataType = typeof(double);
                        break;
                    default:
                        // parameters of any other type are not exported
                        return;
                }

                // add the attribute definition to the model
                mModel.AddAttributeDefinition(name, dataType);
            }

            // get the definition record
            if (definition == null)
            {
                definition = mModel.GetAttributeDefinition(name);
            }

            // decide on the data type and allocate the value accordingly
            if (definition.DataType == typeof(bool))
            {
                assembly.SetAttribute(name, param.AsValueString() == "Yes" ? true : false);
            }
            else if (definition.DataType == typeof(int))
            {
                assembly.SetAttribute(name, param.AsInteger());
            }
            else if (definition.DataType == typeof(double))
            {
                assembly.SetAttribute(name, param.AsDouble());
            }
            else if (definition.DataType == typeof(Length))
            {
                assembly.SetAttribute(name, (Length)(param.AsDouble() * mLengthScaleFactor));
            }
            else if (definition.DataType == typeof(Area))
            {
                assembly.SetAttribute(name, (Area)(param.AsDouble() * mAreaScaleFactor));
            }
            else if (definition.DataType == typeof(Volume))
            {
                assembly.SetAttribute(name, (Volume)(param.AsDouble() * mVolumeScaleFactor));
            }
            else
            {
                assembly.SetAttribute(name, param.AsString() ?? param.AsValueString() ?? string.Empty);
            }
        }

        /// <summary>
        /// Creates a StruWalker body from a Revit geometry element.
        /// </summary>
        /// <param name="geometryObject">The geometry object.</param>
        /// <param name="transform">The transform.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <returns></returns>
        private Body CreateBodyFromGeometry(GeometryObject geometryObject, ref Matrix4 transform, ref GeometryElement referenceElement)
        {
            var geometryElement = geometryObject as GeometryElement;
            if (geometryElement == null)
                return null;

            FacetedSolid solid = null;
            var geometryObjects = geometryElement.Objects;
            foreach (GeometryObject geomObject in geometryObjects)
            {
                // could be Solid, Mesh, Curve,or InstanceElement. for now handling Solid and Mesh.
                string geomType = geomObject.GetType().Name;

                switch (geomType)
                {
                    case "Solid":
                        CreateSolid(ref solid, geomObject, ref referenceElement);
                        break;

                    case "Mesh":
                        solid = CreateMesh(geomObject, ref referenceElement);
                        break;
                }
            }
            return (solid != null) ? new Body(mModel, solid) : null;
        }

        /// <summary>
        /// Retrieve all of the mesh objects from a collection of Revit geometry objects. Solids are
        /// also converted to meshes and added to the mesh collection.  Objects other than meshes and
        /// solids are not considered.
        /// </summary>
        /// <param name="geometryObjects">The geometry objects.</param>
        /// <param name="referenceElements">The reference elements.</param>
        /// <returns></returns>
        private IEnumerable<Autodesk.Revit.DB.Mesh> RetrieveRevitMeshes(
            GeometryObjectArray geometryObjects, ref GeometryObjectArray referenceElements)
        {
            var meshes = new List<Autodesk.Revit.DB.Mesh>();

            foreach (GeometryObject item in geometryObjects)
            {
                if (item is Autodesk.Revit.DB.Mesh)
                {
                    meshes.Add(item as Autodesk.Revit.DB.Mesh);
                }
                else if (item is Solid)
                {
                    var solid = item as Solid;
                    if (solid != null)
                    {
                        if (solid.Faces.Size > 0)
                            foreach (Autodesk.Revit.DB.Face face in solid.Faces)
                                meshes.Add(face.Triangulate());
                    }
                }
                else if (item is GeometryInstance)
                {
                    var geometryInstance = item as GeometryInstance;
                    if (geometryInstance != null)
                    {
                        var geometryObjs = geometryInstance.GetInstanceGeometry().Objects;
                        var childMeshes = RetrieveRevitMeshes(geometryInstance.GetInstanceGeometry().Objects, ref geometryObjs);

                        foreach (var childMesh in childMeshes)
                        {
                            meshes.Add(childMesh);
                        }
                    }
                }
            }

            return meshes;
        }

        /// <summary>
        /// Recursively extract the Revit geometry elements within a component instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="referenceElement">The reference element for the instance.</param>
        /// <param name="options">The options for the extraction of geometry.</param>
        private IEnumerable<Autodesk.Revit.DB.Mesh> RetrieveChildMeshes(FamilyInstance instance, ref GeometryElement referenceElement, Options options)
        {
            IEnumerable<Autodesk.Revit.DB.Mesh> childMeshes = null;

            if (instance.SubComponents != null)
            {
                foreach (Element subElement in instance.SubComponents)
                {
                    if (!mProcessedIDs.Contains(subElement.UniqueId))
                    {
                        if (subElement is FamilyInstance)
                        {
                            // extract the meshes for this family instance
                            var tempGeometry = subElement.get_Geometry(options);
                            var tempReferenceElement = subElement.get_Geometry(options);
                            var geometryObjects = tempGeometry.Objects;
                            var tempChildMeshes = RetrieveRevitMeshes(tempGeometry.Objects, ref geometryObjects);
                            if (tempChildMeshes != null)
                            {
                                childMeshes = childMeshes == null ? tempChildMeshes : childMeshes.Concat(tempChildMeshes);
                            }

                            // if this instance has child components then recursively extract anything that is found
                            var childMeshesTemp = RetrieveChildMeshes((FamilyInstance)subElement, ref tempReferenceElement, options);
                            if (childMeshesTemp != null)
                            {
                                childMeshes = childMeshes == null ? childMeshesTemp : childMeshes.Concat(childMeshesTemp);
                            }

                            mProcessedIDs.Add(subElement.UniqueId);
                        }
                        else
                        {
                            // extract the meshes from this element
                            var tempGeometry = subElement.get_Geometry(options);
                            var geometryObjects = tempGeometry.Objects;
                            var tempChildMeshes = RetrieveRevitMeshes(tempGeometry.Objects, ref geometryObjects);
                            if (tempChildMeshes != null)
                            {
                                childMeshes = childMeshes == null ? tempChildMeshes : childMeshes.Concat(tempChildMeshes);
                            }

                            mProcessedIDs.Add(subElement.UniqueId);
                        }
                    }
                }
            }

            return childMeshes;
        }

        /// <summary>
        /// Create Facets and Vertices from the Revit solid.
        /// </summary>
        /// <param name="solid">The solid.</param>
        /// <param name="geometryObject">The geometry object.</param>
        /// <param name="referenceElement">The reference element.</param>
        private void CreateSolid(ref FacetedSolid solid, GeometryObject geometryObject, ref GeometryElement referenceElement)
        {
            var geomSolid = geometryObject as Solid;
            if (geomSolid == null)
                return;

            var faces = geomSolid.Faces;
            if (faces.Size == 0)
                return;

            var points = new List<Vector3>();
            var facets = new List<List<int>>();
            int counter = 0;
            var pointMap = new Dictionary<XYZ, int>(new RevitXYZEqualityComparer());
            for (int loop = 0; loop < faces.Size; loop++)
            {
                var face = faces.get_Item(loop);
                if (face != null)
                {
                    var mesh = face.Triangulate();
                    if (mesh != null)
                    {
                        foreach (var vertex in mesh.Vertices)
                        {
                            if (!pointMap.ContainsKey(vertex))
                            {
                                pointMap.Add(vertex, counter);
                                counter++;
                            }
                        }

                        for (int lp = 0; lp < mesh.NumTriangles; lp++)
                        {
                            var facet = new List<int>();
                            var wTriangle = mesh.get_Triangle(lp);
                            facet.Add(pointMap[mesh.Vertices[(int)wTriangle.get_Index(0)]]);
                            facet.Add(pointMap[mesh.Vertices[(int)wTriangle.get_Index(1)]]);
                            facet.Add(pointMap[mesh.Vertices[(int)wTriangle.get_Index(2)]]);
                            facets.Add(facet);
                        }
                    }
                }
            }

            foreach (var point in pointMap.Keys)
            {
                points.Add(new Vector3(point.X, point.Y, point.Z));
            }
            if (points.Count > 0 && facets.Count > 0)
            {
                var facetSolid = new FacetedSolid(points, facets);
                solid = facetSolid;
            }
        }

        /// <summary>
        /// Converts a Revit point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="vertexMap">The vertex map.</param>
        /// <returns></returns>
        private Vertex ConvertVertex(XYZ point, Dictionary<XYZ, Vertex> vertexMap)
        {
            if (vertexMap.ContainsKey(point))
                return vertexMap[point];

            var vertex = new Vertex(RevitHelpers.ToVector3(point));
            vertexMap.Add(point, vertex);
            return vertex;
        }

        /// <summary>
        /// Create Facets and Vertices from the Revit meshes.
        /// </summary>
        /// <param name="meshes">The meshes.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <returns></returns>
        private FacetedSolid CreateSolid(IEnumerable<Autodesk.Revit.DB.Mesh> meshes, ref GeometryElement referenceElement)
        {
            FacetedSolid facetSolid = null;

            var points = new List<Vector3>();
            var facets = new List<List<int>>();
            int counter = 0;
            var pointMap = new Dictionary<XYZ, int>(new RevitXYZEqualityComparer());

            var xyzPoints = meshes.SelectMany(mesh => mesh.Vertices).Distinct(new RevitXYZEqualityComparer());
            foreach (var point in xyzPoints)
            {
                pointMap.Add(point, counter);
                counter++;
            }

            foreach (var mesh in meshes)
            {
                for (int loop = 0; loop < mesh.NumTriangles; loop++)
                {
                    var facet = new List<int>();
                    var triangle = mesh.get_Triangle(loop);
                    facet.Add(pointMap[mesh.Vertices[(int)triangle.get_Index(0)]]);
                    facet.Add(pointMap[mesh.Vertices[(int)triangle.get_Index(1)]]);
                    facet.Add(pointMap[mesh.Vertices[(int)triangle.get_Index(2)]]);
                    facets.Add(facet);
                }
            }

            foreach (var point in pointMap.Keys)
            {
                points.Add(new Vector3(point.X, point.Y, point.Z));
            }
            if (points.Count > 0 && facets.Count > 0)
            {
                facetSolid = new FacetedSolid(points, facets);
            }

            return facetSolid;
        }

        /// <summary>
        /// Create a faceted solid from a Revit mesh.
        /// </summary>
        /// <param name="geometryObject">The geometry object.</param>
        /// <param name="referenceElement">The reference element.</param>
        /// <returns></returns>
        private FacetedSolid CreateMesh(GeometryObject geometryObject, ref GeometryElement referenceElement)
        {
            var mesh = geometryObject as Autodesk.Revit.DB.Mesh;
            if (mesh == null)
                return null;

            var points = new List<Vector3>();
            var facets = new List<List<int>>();

            foreach (var vertex in mesh.Vertices)
            {
                points.Add(new Vector3(vertex.X, vertex.Y, vertex.Z));
            }

            for (var loop = 0; loop < mesh.NumTriangles; loop++)
            {
                var facet = new List<int>();
                var triangle = mesh.get_Triangle(loop);

                facet.Add((int)triangle.get_Index(0));
                facet.Add((int)triangle.get_Index(1));
                facet.Add((int)triangle.get_Index(2));

                facets.Add(facet);
            }

            if (points.Count > 0 && facets.Count > 0)
            {
                return new FacetedSolid(points, facets);
            }

            return null;
        }

        /// <summary>
        /// Retrieve the bodies making up an instance represented as a GeometryInstance.
        /// </summary>
        /// <param name="geometryList">The geometry list.</param>
        /// <returns></returns>
        private IEnumerable<Body> RetrieveInstanceBodies(GeometryObjectArray geometryList)
        {
            foreach (GeometryObject geomObject in geometryList)
            {
                FacetedSolid solid = null;

                // could be Solid, Mesh, Curve,or InstanceElement. only instances are expanded.
                var geomType = geomObject.GetType().Name;

                switch (geomType)
                {
                    case "Solid":
                        break;

                    case "Mesh":
                        break;

                    case "GeometryInstance":
                        var bodies = RetrieveInstanceBodies(((GeometryInstance)geomObject).SymbolGeometry.Objects);
                        foreach (var body in bodies)
                        {
                            yield return body;
                        }
                        break;
                }

                if (solid != null)
                    yield return new Body(mModel, solid);
            }
        }

        /// <summary>
        /// Creates the matrix from a Revit transform.
        /// </summary>
        /// <param name="geometryTransform">The geometry transform.</param>
        private Matrix4 CreateMatrixFromTransform(Autodesk.Revit.DB.Transform geometryTransform)
        {
            var matrix = Matrix4.Identity;

            if (!geometryTransform.IsIdentity)
            {
                matrix.Translation = new Vector3(
                    geometryTransform.Origin.X,
                    geometryTransform.Origin.Y,
                    geometryTransform.Origin.Z);

                matrix.Column1 = new Vector4(
                    geometryTransform.BasisX.X,
                    geometryTransform.BasisX.Y,
                    geometryTransform.BasisX.Z,
                    0);

                matrix.Column2 = new Vector4(
                    geometryTransform.BasisY.X,
                    geometryTransform.BasisY.Y,
                    geometryTransform.BasisY.Z,
                    0);

                matrix.Column3 = new Vector4(
                    geometryTransform.BasisZ.X,
                    geometryTransform.BasisZ.Y,
                    geometryTransform.BasisZ.Z,
                    0);
            }

            return matrix;
        }

        /// <summary>
        /// Mark off the entities into groups - those with identical dimensions are marked with
        /// a common "Mark" attribute.
        /// </summary>
        private void MarkModelEntities()
        {
            var code = 1;
            var query =
                from entity in mModel.Entities
                group entity by new
                {
                    Category = entity.Attributes[mModel.GetAttributeDefinition("Category")],
                    Family = entity.Attributes[mModel.GetAttributeDefinition("Family")],
                    Length = entity.Attributes[mModel.GetAttributeDefinition("length")],
                    Width = entity.Attributes[mModel.GetAttributeDefinition("width")],
                    Height = entity.Attributes[mModel.GetAttributeDefinition("height")],
                    Area = entity.Attributes[mModel.GetAttributeDefinition("area")],
                    Volume = entity.Attributes[mModel.GetAttributeDefinition("volume")],
                    Perimeter = entity.Attributes[mModel.GetAttributeDefinition("perimeter")],
                    Size = entity.Attributes[mModel.GetAttributeDefinition("size")],
                    OverallHeight = entity.Attributes[mModel.GetAttributeDefinition("overallheight")],
                    OverallWidth = entity.Attributes[mModel.GetAttributeDefinition("overallwidth")]
                } into g
                select new
                {
                    g.Key,
                    Entities = g
                };
            foreach (var entities in query)
            {
                foreach (var entity in entities.Entities)
                {
                    entity.SetAttribute("Mark", code.ToString());
                }

                code++;
            }
        }

        /// <summary>
        /// Mark off the Assemblies into groups - those with identical dimensions are marked with
        /// a common "Mark" attribute.
        /// </summary>
        private void MarkModelAssemblies()
        {
            var counter = 1;
            var query =
                from assembly in mModel.Assemblies
                group assembly by new
                {
                    Category = assembly.Attributes[mModel.GetAttributeDefinition("Category")],
                    Family = assembly.Attributes[mModel.GetAttributeDefinition("Family")],
                    Length = assembly.Attributes[mModel.GetAttributeDefinition("length")],
                    Width = assembly.Attributes[mModel.GetAttributeDefinition("width")],
                    Height = assembly.Attributes[mModel.GetAttributeDefinition("height")],
                    Area = assembly.Attributes[mModel.GetAttributeDefinition("area")],
                    Volume = assembly.Attributes[mModel.GetAttributeDefinition("volume")],
                    Perimeter = assembly.Attributes[mModel.GetAttributeDefinition("perimeter")],
                    Size = assembly.Attributes[mModel.GetAttributeDefinition("size")],
                    OverallHeight = assembly.Attributes[mModel.GetAttributeDefinition("overallheight")],
                    OverallWidth = assembly.Attributes[mModel.GetAttributeDefinition("overallwidth")]
                } into g
                select new
                {
                    g.Key,
                    Assemblies = g
                };
            foreach (var assemblies in query)
            {
                foreach (var assembly in assemblies.Assemblies)
                {
                    assembly.SetAttribute("Mark", string.Format("A{0}", (counter).ToString()));
                }

                counter++;
            }
        }
        private void StruWalkerExportForm_Load(object sender, EventArgs e)
        {
            WinForms.Application.Idle += Application_Idle;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // need to run this on the Idle thread to correctly hook into the automatic transaction management in Revit

            WinForms.Application.Idle -= Application_Idle;

            if (mRevitDocument != null)
            {
                IList<Element> items;
                if (mRevitDocument.Selection.Elements.Size > 0)
                {
                    items = new List<Element>();
                    var elementSetIterator = mRevitDocument.Selection.Elements.ForwardIterator();
                    while (elementSetIterator.MoveNext())
                    {
                        if (elementSetIterator.Current != null)
                            items.Add((Element)elementSetIterator.Current);
                    }
                }
                else
                {
                    var collector = new FilteredElementCollector(mRevitDocument.Document);
                    items = collector.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();
                }

                CreateStruWalkerDocument(items);

                Close();
            }
        }

        private void StruWalkerExportForm_FormClosing(object sender, WinForms.FormClosingEventArgs e)
        {
            // only allow the form to be cancelled if it has not cmpleted it's process
            if (e.CloseReason == WinForms.CloseReason.UserClosing && mStruWalkerDocument == null)
            {
                e.Cancel = true;
            }

            // ok to process close event then serialise the document as these activities are
            // triggered by a WinForms closed event.
            if (mStruWalkerDocument != null)
            {
                using (var saveFileDialog = new WinForms.SaveFileDialog())
                {
                    saveFileDialog.FileName = mRevitDocument.Document.ProjectInformation.Name + ".bswx";
                    saveFileDialog.Filter = "BIM-Review (*.bswx)|*.bswx";

                    if (saveFileDialog.ShowDialog() == WinForms.DialogResult.OK)
                    {
                        mStruWalkerDocument.SerializeToFile(saveFileDialog.FileName, StruWalkerDocument.FileFormat.Xml, new AdditionalSerialisedData());
                    }
                }
            }
        }
    }
}
