using UnityEngine;

// Runs a battle's turns.
public class BattleManager : MonoBehaviour
{
}
