using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ChoiceTests
{
    static choice_manager_solo LoadChoice()
    {
        choice_manager_solo manager = null;
        Engine.sceneLoader = name =>
        {
            if (name != "choiceScene_solo") return;
            var go = new GameObject("ChoiceManager");
            go.AddComponent<AudioSource>();
            manager = go.AddComponent<choice_manager_solo>();
            manager.canvs = go.AddComponent<Canvas>();
        };
        SceneManager.LoadScene("choiceScene_solo");
        Engine.Step(0.05f);
        Engine.Step(0.05f);
        return manager;
    }

    [Fact]
    public void StartGameNeedsDeckAndAvatar()
    {
        choice_manager_solo manager = LoadChoice();
        manager.Start_game();
        manager.On_choice_deck_2();
        manager.Start_game();
        Engine.Step(0.05f);
        Assert.Equal("choiceScene_solo", SceneManager.GetActiveScene().name);

        manager.On_choice_avater_1();
        manager.Start_game();
        Engine.sceneLoader = name => { };
        Engine.Step(0.05f);
        Assert.Equal("maingame", SceneManager.GetActiveScene().name);
    }
}
