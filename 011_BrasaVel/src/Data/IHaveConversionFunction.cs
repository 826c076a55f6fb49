/*
 * Contract for turning command values into strings, one value to one string or a list to a list of
 * strings.
 */
using System.Collections.Generic;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Data
{
    public interface IHaveConversionFunction
    {
        string ConvertCommandValue<T>(T commandValue);
        List<string> ConvertCommandValue<T>(List<T> commandValue);
    }
}
