/*
 * Base for cube statistics. It holds creator id and name labels and can count the cubes in a
 * category or describe the current game mode.
 */
using System.Collections.Generic;

class CubeStatsBase
{
    protected virtual string BuildDescription()
    {
        return WorldSwitchController.GetGameMode().ToString();
    }

    protected int CountCubesInCategory(IEnumerator<CubeEntity> cubes, CubeCategory category)
    {
        int num = 0;
        // This reads from the enumerator's current position to its end without resetting it, so a
        // spent enumerator counts 0.
        while (cubes.MoveNext())
        {
            PersistentCubeData c = cubes.Current.GetCubeData();
            if (c.category == category)
            {
                num++;
            }
        }
        return num;
    }

    protected void SetLabels(string creatorName, string creatorId)
    {
        // The first label returns the id and the second returns the name, the reverse of this
        // parameter order.
        m_creatorId = creatorId;
        m_creatorName = creatorName;
    }

    protected string GetFirstLabel()
    {
        return m_creatorId;
    }

    protected string GetSecondLabel()
    {
        return m_creatorName;
    }

    private string m_creatorId = string.Empty;
    private string m_creatorName = string.Empty;
}
