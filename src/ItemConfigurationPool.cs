/*
 * Serializable named group of item configurations tied to a range from distanceStart to
 * distanceEnd.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ItemConfigurationPool {
    public int distanceStart;
    public int distanceEnd;

    public List<ItemConfiguration> itemConfigurations;
    public string poolName = string.Empty;
    public ItemConfigurationPool () {}
}
