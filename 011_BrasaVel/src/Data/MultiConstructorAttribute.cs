using System;

namespace BrasaVel.Data
{
   /// <summary>
   /// Marks a constructor to indicate that this constructor should be available in the script editor (if not used elsewhere).
   /// </summary>
   /// <remarks>
   /// Constructors decorated by this attribute should specify a <see cref="Name"/> and what value the command property should get when picking this constructor.
   /// </remarks>
   [AttributeUsage(AttributeTargets.Constructor)]
   public class MultiConstructorAttribute : Attribute
   {
      /// <summary>
      /// Name labels the constructor in the script editor, so names must differ among the
      /// constructors of one command.
      /// </summary>
      public MultiConstructorAttribute(string name, bool preferred = false, bool hideFromUI = false)
      {
         Name = name;
         Preferred = preferred;
         HideFromUI = hideFromUI;
      }

      /// <summary>
      /// Gets or sets the constructor name.
      /// </summary>
      /// <value>
      /// The constructor name.
      /// </value>
      public string Name { get; set; }

      /// <summary>
      /// Marks this constructor as preferred among several multi-constructors of the same command.
      /// </summary>
      public bool Preferred { get; set; }

      /// <summary>
      /// Keeps the constructor usable while hiding it from the script editor.
      /// </summary>
      public bool HideFromUI { get; set; }
   }
}
