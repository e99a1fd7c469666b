using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void TruckReachingTheFinishPointCompletesTheLevel()
    {
        var s = LevelScene.Build(1);
        var car = s.Truck.GetComponent<RCC_CarControllerV3>();
        Host.Run(0.1f);

        Host.Touch(s.TruckCollider, s.FinishPoint);

        Assert.False(car.canControl || car.engineRunning);
        Assert.Equal(0f, s.Truck.GetComponent<Rigidbody>().drag);
        Assert.True(s.FinishPoint.gameObject == null);
        Assert.Equal("Complete", s.Manager.GameStatus);
        Assert.True(s.Manager.LevelCompletePanel.activeSelf);
    }
}
