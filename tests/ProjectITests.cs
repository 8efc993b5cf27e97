using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

public class ProjectITests
{
    [Fact]
    public void AGridRayStopsAtTheFirstSolidCellAndKeepsTheEmptyCellBeforeIt()
    {
        // Build mode places a cube in the empty cell in front of the one that the ray hits.
        Int3 solid = new Int3(3, 0, 0);
        GridRaycaster.GridHit hit;
        bool found = GridRaycaster.RaycastGrid(new Ray(new Vector3(0.5f, 0.5f, 0.5f), Vector3.right), cell => cell == solid, out hit, 10f);

        Assert.True(found);
        Assert.Equal(solid, hit.Cell);
        Assert.Equal(new Int3(2, 0, 0), hit.PreviousCell);
        Assert.False(GridRaycaster.RaycastGrid(new Ray(new Vector3(0.5f, 0.5f, 0.5f), Vector3.right), cell => cell == solid, out hit, 2f));
    }

    [Fact]
    public void TheControlsScreenListsTheAssignableActionsOfACategoryInTheirOrder()
    {
        List<InputAction> configured = new List<InputAction>
        {
            new InputAction { id = 41, name = "Fire", categoryId = 7 },
            new InputAction { id = 42, name = "Console", categoryId = 7, userAssignable = false },
            new InputAction { id = 43, name = "Jump", categoryId = 8 },
            new InputAction { id = 44, name = "Zoom", categoryId = 7 },
        };
        foreach (InputAction action in configured)
        {
            ReInput.mapping.Actions.Add(action);
        }
        try
        {
            IEnumerable<InputAction> listed = PlayerInputService.GetInstance().GetActionsInCategory(7);

            Assert.Equal(new[] { 41, 44 }, listed.Select(action => action.id).ToArray());
        }
        finally
        {
            foreach (InputAction action in configured)
            {
                ReInput.mapping.Actions.Remove(action);
            }
        }
    }
}
