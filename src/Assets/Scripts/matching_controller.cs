using UnityEngine;

//オンライン対戦のマッチング
public class matching_controller : MonoBehaviour
{
    //相手の名前とアバター
    public static string _name_;
    public static int avater_id = 0;
}
