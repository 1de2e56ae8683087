/*
 * Contract for magic skills: set up from a button and an item, run, be selected or deselected, and
 * be cleared.
 */
using UnityEngine;

public interface IMagicSkill
{
    void Init(SkillButton skillButton, GameItem gameItem);
    bool OnWorking();
    void Clear();
    bool IsWorking();
    void SetWorking(bool value);
    void OnSelect();
    void OnDeselect();
}
