namespace GARSALIA.GDT
{
    /// <summary>
    /// Helper class for associated toleranced feature symbols.
    /// </summary>
    public static class AssociatedTolerancedFeatureSymbols
    {
        /// <summary>
        /// Gets a comma separated list of <see cref="AssociatedTolerancedFeatureSymbol"/>s described in the <paramref name="items"/>
        /// </summary>
        /// <param name="items"> list of <see cref="AssociatedTolerancedFeatureSymbol"/></param>
        /// <returns>description of  <paramref name="items"/></returns>
        public static string ToString(IEnumerable<AssociatedTolerancedFeatureSymbol>? items)
        {
            // Null and empty both produce an empty string, omitting the label entirely.
            if (items == null || items.Count() == 0)
            {
                return "";
            }

            // A null ToString result is replaced by an empty entry so Join still works. Example:
            // two symbols give "AssociatedTolerancedFeatureSymbols: A, B".
            var stringList = items.Select(item => item.ToString() ?? "");
            return $"{_associatedTolerancedFeatureSymbolsElementLabel}{string.Join(", ", stringList)}";
        }

        /// <summary>
        /// Normal debugger dump method. Output via the provided <paramref name="logger"/>.
        /// </summary>
        /// <param name="items"> list of <see cref="AssociatedTolerancedFeatureSymbol"/></param>
        /// <param name="indent">Indent level string.</param>
        /// <param name="logger">method to use for logging.</param>
        public static void Dump(IEnumerable<AssociatedTolerancedFeatureSymbol>? items, string indent, LogMethod logger)
        {
            // Nothing is logged for null or empty input, not even the label.
            if (items == null || items.Count() == 0)
            {
                return;
            }
            logger(indent + ToString(items));
        }

        // Consts:
        private const string _associatedTolerancedFeatureSymbolsElementLabel = "AssociatedTolerancedFeatureSymbols: ";
    }
}
