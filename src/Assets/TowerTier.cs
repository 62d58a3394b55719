/*
 * Serializable holder for the button presets of one tower tier.
 */
using System.Collections.Generic;

[System.Serializable]
public class TowerTier
{
    public List<ButtonPreset> buttonPresets;
}
