using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void TruckReachingTheFinishPointCompletesTheLevel()
    {
        var manager = Make<GameManager>("GameManager");
        manager.CurrentLevel = 1;
        manager.LevelCompletePanel = new GameObject("LevelComplete");
        manager.LevelCompletePanel.SetActive(false);
        var truck = Make<BoxCollider>("Truck", "Truck").gameObject;
        truck.AddComponent<CollisionDetection>().cam6 = truck.AddComponent<Camera>();
        var car = truck.AddComponent<RCC_CarControllerV3>();
        truck.AddComponent<Rigidbody>().drag = 1f;
        var finish = Make<BoxCollider>("FinishPoint", "FinishPoint");
        finish.isTrigger = true;
        Host.Run(0.1f);

        Host.Touch(truck.GetComponent<Collider>(), finish);

        Assert.False(car.canControl || car.engineRunning);
        Assert.Equal(0f, truck.GetComponent<Rigidbody>().drag);
        Assert.True(finish.gameObject == null);
        Assert.Equal("Complete", manager.GameStatus);
        Assert.True(manager.LevelCompletePanel.activeSelf);
    }
}
