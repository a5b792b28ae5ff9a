using UnityEngine;

//禁用仇恨系统
public class Action_HatredNo : MonoBehaviour
{
}
