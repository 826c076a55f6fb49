/*
 * A two-way choice between connecting and disconnecting; the default value zero is Connect.
 */
namespace UI.Interfaces.Data;

public enum ConnectOrDisconnectOption
{
	Connect,
	Disconnect
}
