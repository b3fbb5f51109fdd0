// Stand-in for Revit 2024 extensible storage (schemas and entities on elements) and shared parameters
// (the shared-parameter file, definitions and their bindings to categories).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public, Vendor, Application }

    public class Field
    {
        internal Field(string name, Type type) { FieldName = name; ValueType = type; }
        public string FieldName { get; }
        public Type ValueType { get; }
    }

    public class FieldBuilder
    {
        internal readonly Field m_Field;
        internal FieldBuilder(Field f) { m_Field = f; }
        /// <summary>
        /// The spec passed in is ignored and the field keeps no spec, whereas Revit's SetSpec
        /// records the field's spec, which the unit overloads of Get and Set depend on.
        /// </summary>
        public FieldBuilder SetSpec(ForgeTypeId spec) { return this; }
    }

    public class Schema
    {
        static readonly Dictionary<Guid, Schema> s_Schemas = new Dictionary<Guid, Schema>();
        internal readonly Dictionary<string, Field> m_Fields = new Dictionary<string, Field>();

        internal Schema(Guid guid, string name) { GUID = guid; SchemaName = name; }
        public Guid GUID { get; }
        public string SchemaName { get; }

        public static Schema Lookup(Guid guid)
        {
            Schema s;
            return s_Schemas.TryGetValue(guid, out s) ? s : null;
        }

        public Field GetField(string name)
        {
            Field f;
            return m_Fields.TryGetValue(name, out f) ? f : null;
        }

        internal static Schema Register(Schema s) { s_Schemas[s.GUID] = s; return s; }
    }

    public class SchemaBuilder
    {
        readonly Guid m_Guid;
        string m_Name = "";
        readonly List<Field> m_Fields = new List<Field>();

        public SchemaBuilder(Guid guid) { m_Guid = guid; }
        /// <summary>
        /// The read and write access levels are ignored by these empty setters, so any caller can
        /// read or write every entity; Revit enforces the levels set on the schema.
        /// </summary>
        public void SetReadAccessLevel(AccessLevel level) { }
        public void SetWriteAccessLevel(AccessLevel level) { }
        public void SetSchemaName(string name) { m_Name = name; }

        public FieldBuilder AddSimpleField(string name, Type type)
        {
            var f = new Field(name, type);
            m_Fields.Add(f);
            return new FieldBuilder(f);
        }

        public Schema Finish()
        {
            var s = new Schema(m_Guid, m_Name);
            foreach (Field f in m_Fields)
                s.m_Fields.Add(f.FieldName, f);
            return Schema.Register(s);
        }
    }

    public class Entity
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Entity() { }
        public Entity(Schema schema) { Schema = schema; }
        public Schema Schema { get; }
        public bool IsValid() { return Schema != null; }

        public T Get<T>(Field field)
        {
            if (!IsValid() || field == null)
                throw new Exceptions.InvalidOperationException("The entity or the field is not valid.");
            object v;
            return m_Values.TryGetValue(field.FieldName, out v) ? (T)v : default(T);
        }

        /// <summary>
        /// The unit is ignored and the stored value is returned as it was set; Revit converts the
        /// value from internal units into the given unit.
        /// </summary>
        public T Get<T>(Field field, ForgeTypeId unit) { return Get<T>(field); }

        public void Set<T>(Field field, T value)
        {
            if (!IsValid() || field == null || field.ValueType != typeof(T))
                throw new Exceptions.ArgumentException("The field does not hold values of " + typeof(T).Name + ".");
            m_Values[field.FieldName] = value;
        }

        /// <summary>
        /// The unit is ignored and the value is stored unchanged; Revit converts it from the given
        /// unit into internal units before storing.
        /// </summary>
        public void Set<T>(Field field, T value, ForgeTypeId unit) { Set(field, value); }
    }
}

namespace Autodesk.Revit.DB
{
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId type) { Name = name; Type = type; }
        public string Name { get; }
        public ForgeTypeId Type { get; }
        public Guid GUID { get; set; } = Guid.NewGuid();
        public string Description { get; set; } = "";
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ForgeTypeId type, Guid guid, string descr) : base(name, type) { GUID = guid; Description = descr; }
        public Guid GUID { get; }
        public string Description { get; }
        public override bool Equals(object obj) { return obj is ExternalDefinition && ((ExternalDefinition)obj).GUID == GUID; }
        public override int GetHashCode() { return GUID.GetHashCode(); }
    }

    // a group of the shared-parameter file; every definition created is written to the file at once
    public class Definitions : IEnumerable<Definition>
    {
        internal readonly List<Definition> m_Defs = new List<Definition>();
        internal DefinitionGroup m_Group;

        public Definition Create(ExternalDefinitionCreationOptions op)
        {
            var d = new ExternalDefinition(op.Name, op.Type, op.GUID, op.Description);
            m_Defs.Add(d);
            File.AppendAllLines(m_Group.m_File.Filename, new[] { string.Join("\t", "PARAM", d.GUID, d.Name, op.Type.TypeId, m_Group.Name, d.Description) });
            return d;
        }

        public IEnumerator<Definition> GetEnumerator() { return m_Defs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class DefinitionGroup
    {
        internal DefinitionFile m_File;
        public string Name { get; internal set; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal readonly List<DefinitionGroup> m_Groups = new List<DefinitionGroup>();
        internal DefinitionFile m_File;

        public DefinitionGroup get_Item(string name) { return m_Groups.FirstOrDefault(g => g.Name == name); }

        public DefinitionGroup Create(string name)
        {
            var g = new DefinitionGroup { Name = name, m_File = m_File };
            g.Definitions.m_Group = g;
            m_Groups.Add(g);
            File.AppendAllLines(m_File.Filename, new[] { "GROUP\t" + name });
            return g;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() { return m_Groups.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // the shared-parameter file: lines "GROUP <name>" and "PARAM <guid> <name> <type> <group> <description>", tab-separated
    public class DefinitionFile
    {
        internal DefinitionFile(string file)
        {
            Filename = file;
            Groups = new DefinitionGroups { m_File = this };
            foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split('\t')))
            {
                if (f[0] == "GROUP")
                {
                    var g = new DefinitionGroup { Name = f[1], m_File = this };
                    g.Definitions.m_Group = g;
                    Groups.m_Groups.Add(g);
                }
                else if (f[0] == "PARAM")
                    Groups.get_Item(f[4]).Definitions.m_Defs.Add(new ExternalDefinition(f[2], new ForgeTypeId(f[3]), new Guid(f[1]), f.Length > 5 ? f[5] : ""));
            }
        }

        public string Filename { get; }
        public DefinitionGroups Groups { get; }
    }

    public class CategorySet : IEnumerable<Category>
    {
        readonly List<Category> m_Cats = new List<Category>();
        public bool Insert(Category c) { if (Contains(c)) return false; m_Cats.Add(c); return true; }
        public bool Contains(Category c) { return m_Cats.Any(x => x.Id == c.Id); }
        public IEnumerator<Category> GetEnumerator() { return m_Cats.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class ElementBinding
    {
        protected ElementBinding(CategorySet cats) { Categories = cats; }
        public CategorySet Categories { get; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet cats) : base(cats) { }
    }

    public class BindingMap
    {
        internal readonly Dictionary<Definition, ElementBinding> m_Map = new Dictionary<Definition, ElementBinding>();

        public ElementBinding get_Item(Definition def)
        {
            ElementBinding b;
            return def != null && m_Map.TryGetValue(def, out b) ? b : null;
        }

        public bool Insert(Definition def, ElementBinding binding, BuiltInParameterGroup group)
        {
            if (m_Map.ContainsKey(def))
                return false;
            return ReInsert(def, binding, group);
        }

        public bool ReInsert(Definition def, ElementBinding binding, BuiltInParameterGroup group)
        {
            def.ParameterGroup = group;
            m_Map[def] = binding;
            return true;
        }
    }
}
