/*
 * Defines two value types for named patterns, one carrying an RGBHDR color and one carrying three
 * ushort channels, each with value equality over its color fields and its name.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using System;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Struct
{

   internal struct HDRAddtionalPattern : IEquatable<HDRAddtionalPattern>
   {
      public RGBHDR  Color { get; set; }
      public string Name  { get; set; }

      public override bool Equals(object obj)
      {
         if (obj is HDRAddtionalPattern)
         {
            var color = (HDRAddtionalPattern) obj;
            if (Color.Equals(color.Color))
            {
               return Name == color.Name;
            }
         }

         return false;

      }

      public bool Equals(HDRAddtionalPattern other)
      {
         var color = other;
         return  Color.Equals(color.Color)  && Name == color.Name;
      }

      public override int GetHashCode()
      {
         // Mixes the color and name hashes by multiply-and-add; the default string comparer
         // accepts a null Name.
         var hashCode = -933982530;
         hashCode                 = hashCode * -1521134295 + Color.GetHashCode();
         hashCode                 = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
         return hashCode;
      }
   }

   internal struct HDRCCPattern : IEquatable<HDRCCPattern>
   {
      public ushort R { get; set; }
      public ushort G { get; set; }
      public ushort B { get; set; }
      public string Name { get; set; }

      public override bool Equals(object obj)
      {
         if (obj is HDRCCPattern)
         {
            var color = (HDRCCPattern) obj;
            // Name is compared with string ==, which is ordinal and case-sensitive, so "Red" and
            // "red" differ.
            if (R == color.R && G == color.G && B == color.B)
            {
               return Name == color.Name;
            }
         }

         return false;

      }

      public bool Equals(HDRCCPattern other)
      {
         var color = other;
         return R == color.R && G == color.G && B== color.B  && Name == color.Name;
      }

      public override int GetHashCode()
      {
         // Every instance returns this hash, so equal values hash alike, and hashed collections
         // tell patterns apart only through Equals.
         return 1745036254;
      }
   }
}
