/*
 * An asset that holds the list of localized tutorial lines.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

[CreateAssetMenu(fileName = "TutorialDialogSet", menuName = "ConfigSets/TutorialDialogSet")]
public class TutorialDialogSet : ScriptableObject
{
    public List<LocalizedString> dialog;
}
