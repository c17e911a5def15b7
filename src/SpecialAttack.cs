/*
 * Serializable attack values and attack distances for the enemy and own sides.
 */
using UnityEngine;

[System.Serializable]
public class SpecialAttack
{
    public float enemyAttack;
    public float ownAttack;
    public float enemyAttackDistance;
    public float ownAttackDistance;
}
