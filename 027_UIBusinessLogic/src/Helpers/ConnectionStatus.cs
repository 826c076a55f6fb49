/*
 * Connected is zero, so a status that is never set reads as connected.
 */
namespace UI.BusinessLogic.Helpers;

public enum ConnectionStatus
{
      Connected
    , NotConnected
    , NoInstrument
}
