/*
 * Keeps battle tasks on the task data proxy: AddTask parses a numeric id, looks up its template
 * and adds it as a BattleTask; CheckCondition evaluates these tasks and Reset clears them.
 */
using UnityEngine;
using UNetPkg;

public class BattleConditionChecker  {

    public BattleConditionChecker()
    {

    }

    public void CheckCondition()
    {
        ProxyManager.taskGameDataProxy.CheckBattleTask();
    }

    public void AddTask(string taskelement)
    {
        TaskTemplate template = ProxyManager.taskProxy.GetTemplateById(int.Parse(taskelement));
        TaskData taskData = new TaskData(template);

        
        ProxyManager.taskGameDataProxy.AddTaskData(TaskType.BattleTask,taskData);
    }

    public void Reset()
    {
        ProxyManager.taskGameDataProxy.ClearTask(TaskType.BattleTask);
    }
}
