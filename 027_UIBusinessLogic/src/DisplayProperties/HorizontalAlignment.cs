/*
 * Four horizontal placements, Left through Stretch, valued zero to three in order.
 */
namespace UI.BusinessLogic.DisplayProperties;

public enum HorizontalAlignment
{
    Left,         
    Center,       
    Right,        
    Stretch,
}
