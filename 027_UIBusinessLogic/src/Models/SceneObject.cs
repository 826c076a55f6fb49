/*
 * Plain holder for an arbitrary object in its Data property.
 */
using GARSALIA.Core;


namespace UI.BusinessLogic.Models
{
    public class SceneObject
    {
        public object Data { get; set; }
    }
}
