/*
 * Holds one static diamondUi reference that all code shares.
 */
using UnityEngine;

//守护球球游戏的脚本，大厅进入该游戏时清空 diamondUi
public class MoveScript : MonoBehaviour
{
    public static GameObject diamondUi;
}
