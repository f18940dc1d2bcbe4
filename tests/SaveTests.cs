/*
 * Tests CanScript and ShampooScript: pouring between the two singletons and saving their levels.
 * The asserts show that the can holds 500 and the shampoo 900.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void CanAndShampooPourIntoEachOtherUpToTheirSize()
    {
        CanScript can = CanScript.Instance;
        ShampooScript shampoo = ShampooScript.Instance;
        can.CurrentAmount = 400;
        shampoo.CurrentAmount = 250;
        // Fill tops the can up from the shampoo: 400 + 250 fills it to 500 and leaves 150.
        can.Fill();
        Assert.Equal((500, 150), (can.CurrentAmount, shampoo.CurrentAmount));

        can.CurrentAmount = 100;
        can.Fill();
        // A partial fill takes everything: 100 + 150 = 250, and the shampoo is left empty.
        Assert.Equal((250, 0), (can.CurrentAmount, shampoo.CurrentAmount));

        shampoo.CurrentAmount = 700;
        can.CurrentAmount = 500;
        shampoo.Fill();
        Assert.Equal((300, 900), (can.CurrentAmount, shampoo.CurrentAmount));

        // Pour empties the shampoo without giving anything to the can, and the next Fill then
        // takes the can's 300.
        shampoo.Pour();
        shampoo.Fill();
        Assert.Equal((0, 300), (can.CurrentAmount, shampoo.CurrentAmount));

        can.FillToFull();
        shampoo.Pour();
        Assert.Equal((500, 0), (can.CurrentAmount, shampoo.CurrentAmount));
        shampoo.FillToFull();
        can.Pour();
        Assert.Equal((0, 900), (can.CurrentAmount, shampoo.CurrentAmount));
    }

    [Fact]
    public void LevelsAreSavedAndANewStartLoadsThem()
    {
        CanScript.Instance.CurrentAmount = 320;
        ShampooScript.Instance.CurrentAmount = 640;
        // Each level that is set is saved, and a new instance reads it back.
        Assert.Equal(320, new CanScript().CurrentAmount);
        Assert.Equal(640, new ShampooScript().CurrentAmount);
        // Saved under other numbers, a value is another one.
        SQLManager.GetInstance().SetOtherInfo("CanValue", "7", 1, 8);
        Assert.Equal(320, new CanScript().CurrentAmount);

        // After every OtherInfo row in save.db is deleted, new instances start from 0.
        using (var db = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "save.db")))
        {
            db.Open();
            var delete = db.CreateCommand();
            delete.CommandText = "DELETE FROM OtherInfo";
            delete.ExecuteNonQuery();
        }
        Assert.Equal(0, new CanScript().CurrentAmount);
        Assert.Equal(0, new ShampooScript().CurrentAmount);
    }
}
