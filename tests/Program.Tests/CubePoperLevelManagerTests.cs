// Plays CubePoperLevelManager: the main cube lands on the level's cubes, they are popped, it comes to rest on the finish.
using UnityEngine;
using Xunit;

public class CubePoperLevelManagerTests
{
    [Fact]
    public void PoppingTheCubesUnderTheMainCubeWins()
    {
        Host.Start("CubePoperLevelManager");
        // Five levels is only a cap. The loop stops as soon as the win is said.
        for (int level = 0; level < 5 && !Play.Said("die(1)"); level++)
        {
            GameObject[] cubes = Host.Find("mainCube").transform.parent.GetComponent<CubePoper>().cubesToClick;
            // The main cube touches all the level's cubes before any of them is clicked.
            foreach (GameObject cube in cubes) Host.Run("touch mainCube " + cube.name);
            foreach (GameObject cube in cubes) Host.Run("click " + cube.name);
            Host.Run("touch mainCube finish");
            Host.Run("wait 1");
        }
        Assert.True(Play.Said("die(1)"));
    }
}
