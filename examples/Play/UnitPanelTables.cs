using Idle.Ui;
using UnityEngine;

public static partial class Tables
{
    static partial void UnitPanel()
    {
        Engine.Declare("Canvas/GameUi/unitManagement", typeof(UnitManagementController));
    }
}
