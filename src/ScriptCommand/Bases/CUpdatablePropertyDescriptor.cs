/*
 * Wraps an existing property descriptor so that a grid shows the property as read-only and hidden,
 * while reading, writing, resetting and serializing still go to the wrapped descriptor. In the
 * document it is created by CPropertySorter for the Name, Timeout and Expected return code entries
 * when a custom command is not editable.
 */
using System;
using System.ComponentModel;

namespace LanraRa.ScriptCommand.Bases
{
    /// <summary>
    /// Every value operation delegates to _pd, so only the reported attribute set differs from the
    /// wrapped property.
    /// </summary>
    internal sealed class CUpdatablePropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _pd;

        public CUpdatablePropertyDescriptor(PropertyDescriptor pd) : base(pd)
        {
            _pd = pd;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // ReadOnlyAttribute.Yes and BrowsableAttribute.No replace any existing attributes
                // of the same type instead of being added next to them.
                return AppendAttributeCollection(_pd.Attributes, new Attribute[] { ReadOnlyAttribute.Yes, BrowsableAttribute.No });
            }
        }

        public override Type ComponentType
        {
            get
            {
                return _pd.ComponentType;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return _pd.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return _pd.PropertyType;
            }
        }

        public static AttributeCollection
            AppendAttributeCollection(AttributeCollection existing, params Attribute[] newAttrs)
        {
            return new AttributeCollection(AppendAttributes(existing, newAttrs));
        }

        /// <summary>
        /// Builds one array from the existing attributes and the new ones. A new attribute replaces
        /// an existing attribute with the same TypeId and is otherwise appended. Example: existing
        /// [Category, DisplayName, ReadOnly(No)] plus [ReadOnly.Yes, Browsable.No] gives a 5-slot
        /// buffer; ReadOnly.Yes overwrites slot 2, Browsable.No goes to slot 3, matchCount ends at
        /// 4, and the result is trimmed to 4 entries.
        /// </summary>
        public static Attribute[] AppendAttributes(AttributeCollection existing, params Attribute[] newAttrs)
        {
            if (existing == null)
            {
                throw new ArgumentNullException("existing");
            }
            if (newAttrs == null)
            {
                // A null params array is treated as no new attributes, so the existing set is
                // returned as a copy.
                newAttrs = new Attribute[0];
            }


            Attribute[] attributes;
            var attributeArray = new Attribute[existing.Count + newAttrs.Length];
            int matchCount = existing.Count;
            existing.CopyTo(attributeArray, 0);
            for (int i = 0; i < newAttrs.Length; i++)
            {
                if (newAttrs[i] == null)
                {
                    throw new ArgumentNullException("newAttrs");
                }
                bool match = false;
                // The scan covers only the original entries, so new attributes are not compared
                // with one another.
                for (int j = 0; j < existing.Count; j++)
                {
                    if (attributeArray[j].TypeId.Equals(newAttrs[i].TypeId))
                    {
                        match = true;
                        attributeArray[j] = newAttrs[i];
                        break;
                    }
                }
                if (!match)
                {
                    attributeArray[matchCount++] = newAttrs[i];
                }
            }
            // The buffer was sized for the case where nothing is replaced, so each replacement
            // leaves one unused slot at the end that is cut off here.
            if (matchCount < attributeArray.Length)
            {
                attributes = new Attribute[matchCount];
                Array.Copy(attributeArray, 0, attributes, 0, matchCount);
            }
            else
            {
                attributes = attributeArray;
            }
            return attributes;
        }

        public override bool CanResetValue(object component)
        {
            return _pd.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return _pd.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            _pd.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _pd.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _pd.ShouldSerializeValue(component);
        }
    }
}
