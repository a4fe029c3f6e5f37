// Stand-in for Photon PUN: who an RPC goes to.
/// <summary>
/// All and AllBuffered run on the sender at once and go to the others; Others and OthersBuffered
/// go only to the others. The Buffered ones are kept by the relay for players who join later.
/// </summary>
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered
}
