/*
 * Drives the character selection screen through GameTest's Do commands and checks its layout,
 * scrolling, selection and store purchases. Open seeds the saved character indices and opens the
 * screen, View finds the live SelectCharacterView, and Preview reads which model a slot holds.
 * Scroll offsets act as absolute positions, 144 units per character, so -1296 is character 9 and
 * -1440 is character 10, and the name changes past half a slot, between -71 and -73.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SelectTests : GameTest
{
    SelectCharacterView View => Find<SelectCharacterView>();

    /// <summary>
    /// Characters share eight slots, so index 9 lives in slot 1; Single throws unless exactly one
    /// child name ends in "_9(Clone)", which tells an owned "Character_" model from a
    /// "GrayCharacter_" one.
    /// </summary>
    string Preview(int index) => View._Arr_SlotRtr[index % 8]._Children.Select(t => t.name).Single(n => n.EndsWith("_" + index + "(Clone)"));

    void Open(int last)
    {
        // The tests below treat character 9 as owned after this call, while characters 1 and 10
        // are still for sale.
        DataConrol.Instance.SetOnCharacterIndex(9);
        DataConrol.Instance.SetLastCharacterIndex(last);
        Do("click UIControl.OnClickedBtn_SelectCharacter");
    }

    [Fact]
    public void TheCurrentCharacterIsCentredAndEnlargedWithItsNameAndButton()
    {
        Open(9);
        Assert.Contains("scene 1", Screen);
        Assert.Contains("canvas: SelectCharacterView, Text_CharacterName, Btn_Select,", Screen);
        Assert.Contains("Text_CharacterName: Police Officer", Screen);
        RectTransform slot = View._Arr_SlotRtr[1];
        Assert.Equal(288, slot.position.x, 2);
        Assert.Equal(1.5f, slot.localScale.x);
        Assert.Equal("Character_9(Clone)", Preview(9));
        Assert.Equal("GrayCharacter_10(Clone)", Preview(10));
    }

    [Fact]
    public void ScrollingChangesTheCharacterAtHalfASlotWithinTheList()
    {
        Open(0);
        Do("scroll -71");
        Assert.Contains("Text_CharacterName: Kid", Screen);
        Do("scroll -73");
        Assert.Contains("Text_CharacterName: Schoolgirl", Screen);
        Assert.Contains("Btn_Buy", Screen);
        // Offsets past either end settle on the last or first character.
        Do("scroll -100000");
        Assert.Contains("Text_CharacterName: Santa", Screen);
        Do("scroll 500");
        Assert.Contains("Text_CharacterName: Kid", Screen);
    }

    [Fact]
    public void SelectingAnOwnedCharacterPlaysItInItsTheme()
    {
        Open(0);
        Do("scroll -1296", "click SelectCharacterView.OnClickedBtn_Select");
        Assert.Equal(9, PlayerPrefs.GetInt("KEY_1"));
        Assert.Contains("scene 0", Screen);
        Assert.Equal(9, Player._Int_Index);
        ChasingCamera camera = Find<ChasingCamera>();
        Assert.Equal(camera._Arr_BackgroundColor[1], camera._Camera.backgroundColor);
        Assert.Equal(camera._Arr_LightIntensity_B[1], camera._Light_B.intensity);
        MapManager map = Find<MapManager>();
        Assert.Equal("Fence_1(Clone)", map._Go_Fence.name);
        Assert.Equal("Ground_1", map._MesRender_Ground.material.name);
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndOwnedCharactersAreNeverBought()
    {
        Open(9);
        Do("click SelectCharacterView.OnClickedBtn_Buy", "scroll 0", "click SelectCharacterView.OnClickedBtn_Buy");
        // Neither the owned character 9 nor character 0 reaches the store.
        Assert.DoesNotContain("Purchase", Output);
        Do("scroll -1440", "click SelectCharacterView.OnClickedBtn_Buy");
        Assert.Contains("Purchase failed: character_10 PaymentDeclined", Output);
        Assert.False(DataConrol.Instance.GetChracterIsOwnedWithIndex(10));
        Assert.Contains("Btn_Buy", Screen);
    }

    [Fact]
    public void AnApprovedPurchaseOwnsTheCharacter()
    {
        Open(1);
        UnityPurchasing.ApproveNextPurchase();
        Do("click SelectCharacterView.OnClickedBtn_Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_0_1"));
        Assert.Equal("Character_1(Clone)", Preview(1));
        Assert.Contains("Btn_Select", Screen);
    }
}
