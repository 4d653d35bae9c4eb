using UnityEngine;
using Xunit;

public class CookBookRulesTests
{
    [Fact]
    public void RecipePriceGrowsWithItsAttributesAndStars()
    {
        Engine.Reset();
        CookBookNetData oneStar = new CookBookNetData();
        oneStar.SetIntInfo(ECookBook.CookbookID, 5001);
        oneStar.SetIntInfo(ECookBook.Color, 10);
        oneStar.SetIntInfo(ECookBook.Odour, 20);
        oneStar.SetIntInfo(ECookBook.Taste, 30);
        Assert.Equal(24, oneStar.GetPrize());

        CookBookNetData twoStars = new CookBookNetData();
        twoStars.SetIntInfo(ECookBook.CookbookID, 5002);
        twoStars.SetIntInfo(ECookBook.Color, 10);
        twoStars.SetIntInfo(ECookBook.Odour, 20);
        twoStars.SetIntInfo(ECookBook.Taste, 30);
        Assert.Equal(26, twoStars.GetPrize());
    }
}
