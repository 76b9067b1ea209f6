/// <summary>
/// The kind of a server connection and its status, as broadcast with a progress value by Updater.
/// </summary>
public enum ConnectionStatus
{
	Ongoing,
	Success,
	Failure,
	NoInternet
}

public enum ConnectionType
{
	None,
	DataCheck,
	DataDownload,
	FileCheck,
	FileDownload,
	StoreTransaction
}
