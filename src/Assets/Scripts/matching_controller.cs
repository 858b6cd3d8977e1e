using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

//オンライン対戦のマッチング
//部屋がなければ作って待ち、あれば入る。名前とアバターを交換したら対戦画面へ
public class matching_controller : MonoBehaviourPunCallbacks
{
    //相手の名前とアバター(1から)
    public static string _name_;
    public static int avater_id = 0;
    //マッチングの状況
    public TextMeshProUGUI status_text;

    void Start()
    {
        status_text.text = "サーバーに接続中...";
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // Only the master replies. If the joiner replied too, each profile would bounce back and
        // forth without end.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 2 });
    }

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            status_text.text = "対戦相手を待っています...";
        }
        else
        {
            // The joiner sends first, and the master sends its own profile only from
            // receive_profile, so each side sends exactly once.
            send_profile();
        }
    }

    //自分の名前とアバターを相手に送る
    void send_profile()
    {
        photonView.RPC("receive_profile", RpcTarget.Others, choice_manager_solo.player_name, choice_manager_solo.avater_id);
    }

    [PunRPC]
    void receive_profile(string name, int avater)
    {
        _name_ = name;
        avater_id = avater;
        if (PhotonNetwork.IsMasterClient)
        {
            send_profile();
        }
        status_text.text = name + "と対戦します";
        SceneManager.LoadScene("maingame");
    }
}
