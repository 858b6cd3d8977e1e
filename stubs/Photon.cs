// Stand-in for Photon PUN (Photon.Pun): for now only the namespace that GameManager names in a using.
namespace Photon.Pun
{
    public static class PhotonNetwork { }
}
