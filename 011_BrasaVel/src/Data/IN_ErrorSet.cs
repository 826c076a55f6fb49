using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using Common = BrasaVel.Data.Base;
using UI.Localization;

namespace BrasaVel.Data
{
   /// <summary>
   /// Represents the data associated with the Error Data Set.  This potentially contains fit points and errors for 
   /// all of the points in the set.  An ErrorSet can come from a Construction or an Alignment
   /// </summary>
   [ExposeToScripting( null, false, Description = "Error Set" )]
   public class IN_ErrorSet : Common.IN_Data
   {
      private ErrorSet _errorSet;
      private Construction _construction;
      private Alignment _alignment;

      /// <summary>
      /// Default constructor
      /// </summary>
      public IN_ErrorSet()
      {
      }

      /// <summary>
      /// Constructor to initiate the object with the specified construction.
      /// </summary>
      /// <param name="construction"></param>
      public IN_ErrorSet( Construction construction )
      {
         _construction = construction;
         // Takes the error set present at construction; a later rebuild is not picked up by this
         // object.
         _errorSet = construction.LastErrorSet;
      }

      /// <summary>
      /// Constructor to initiate the object with the specified Alignment.
      /// </summary>
      /// <param name="alignment"></param>
      public IN_ErrorSet( Alignment alignment )
      {
         _alignment = alignment;
         // Same capture of the last error set, here taken from the alignment.
         _errorSet = alignment.LastErrorSet;
      }

      /// <summary>
      /// Name of the error data set
      /// </summary>
      public override string Name
      {
         get
         {
            // A construction takes priority over an alignment; the constructors only ever set one
            // of them.
            if( _construction != null ) return _construction.Name + " " + Strings.Error_Set;
            if( _alignment != null ) return _alignment.Name + " " + Strings.Error_Set;

            // Null only for an object made with the default constructor.
            return null;
         }
         set
         {
            throw new InvalidOperationException( "'Name' property cannot be set for Error Set." );
         }
      }

      /// <summary>
      /// Dictionary of Error information with key=<Feature/Alignment Name> value={The error item}
      /// </summary>
      [Output("Dictionary of the name (key) and error details (value) in the error list.")]
      public Dictionary<string,IN_ErrorItem> Errors
      {
         get
         {
            var dictionary = new Dictionary<string, IN_ErrorItem>( 10 );
           
            foreach( var item in _errorSet.ErrorList )
            {
               // The indexer is used, not Add, so duplicate names do not throw; the last item with
               // that name wins.
               dictionary[item.Name] = new IN_ErrorItem( item );
            }

            return dictionary;
         }
      }

      /// <summary>
      /// List of keys.
      /// </summary>
      [Output( "List of names for Error Items" )]
      public List<string> ErrorKeys
      {
         get
         {
            // Unlike Errors, duplicate names are kept here, so this list can be longer than the
            // dictionary's keys.
            var keys = new List<string>(10);
           
            foreach( var item in _errorSet.ErrorList )
            {
               keys.Add( item.Name );

            }

            return keys;
         }
         
      }
   }
}
