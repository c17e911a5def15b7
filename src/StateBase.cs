/*
 * Animator state behaviour base holding the Monster that derived states use.
 */
using UnityEngine;

public class StateBase : StateMachineBehaviour 
{
    public Monster m_monster;
}
