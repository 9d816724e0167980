/*
 * Holds one named entry with a small signed value, an abbreviation and alternative spellings,
 * loaded either from an XML element's attributes or from a compact binary record. The BinaryReader
 * constructor reads fields in exactly the order ToBinary writes them, so a part written with
 * ToBinary reads back unchanged.
 */
using System;
using System.Xml;
using System.IO;
using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.DateAuthority
{
    [Serializable]
    public class DatePart
    {
        public const string AttributeName = "name";
        public const string AttributeIndex = "index";
        public const string AttributeAbbreviation = "abbreviation";
        public const string AttributeVariants = "variants";

        public const char VariantDelimiter = '|';

        string name = string.Empty;
        sbyte value;
        string abbreviation = string.Empty;
        string[] variants;

        #region Constructors

        /// <summary>
        /// Each attribute is optional. A missing one leaves its field at the default: empty name or
        /// abbreviation, value 0, or no variants. The index attribute goes through sbyte.Parse, so
        /// text that is not numeric or lies outside -128..127 throws.
        /// </summary>
        public DatePart(XmlNode node)
        {
            string variantsAttr = string.Empty;
            if (node.Attributes[AttributeName] != null)
                name = node.Attributes[AttributeName].Value;
            if (node.Attributes[AttributeIndex] != null)
                value = sbyte.Parse(node.Attributes[AttributeIndex].Value);
            if (node.Attributes[AttributeAbbreviation] != null)
                abbreviation = node.Attributes[AttributeAbbreviation].Value;
            if (node.Attributes[AttributeVariants] != null)
                variantsAttr = node.Attributes[AttributeVariants].Value;

            // Variants are split on '|' without trimming, so "Jan|Jan." gives two entries and
            // "a||b" keeps an empty middle entry.
            if (string.IsNullOrEmpty(variantsAttr))
                variants = new string[0];
            else
                variants = variantsAttr.Split(VariantDelimiter);
        }

        /// <summary>
        /// The order is value, name, abbreviation, a one-byte variant count, then that many
        /// strings, which is the layout ToBinary produces.
        /// </summary>
        public DatePart(BinaryReader reader)
        {
            value = reader.ReadSByte();
            name = reader.ReadString();
            abbreviation = reader.ReadString();
            int variantCount = reader.ReadByte();
            variants = new string[variantCount];
            for (int i = 0; i < variantCount; i++)
            {
                variants[i] = reader.ReadString();
            }
        }

        #endregion

        #region Methods

        public void ToBinary(BinaryWriter writer)
        {
            writer.Write(this.value);
            writer.Write(this.name);
            writer.Write(this.abbreviation);
            // The count is cast to byte to match the single ReadByte in the BinaryReader
            // constructor.
            writer.Write((byte)variants.Length);
            for (int i = 0; i < variants.Length; i++)
            {
                writer.Write(variants[i]);
            }
        }

        public override string ToString()
        {
            return string.Format("Name={0}, Value={1}", name, value);
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
        }

        public sbyte Value
        {
            get { return value; }
        }

        public string Abbreviation
        {
            get { return abbreviation; }
        }

        /// <summary>
        /// Returns the internal array itself, so changes a caller makes to it show up in this part.
        /// </summary>
        public string[] Variants
        {
            get { return variants; }
        }

        #endregion
    }
}
