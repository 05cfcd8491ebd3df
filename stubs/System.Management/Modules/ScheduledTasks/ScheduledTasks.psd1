# Stand-in for Windows' ScheduledTasks module, answered from the WMI stand-in's machine file.
@{
    RootModule = 'ScheduledTasks.psm1'
    ModuleVersion = '1.0.0'
    GUID = '8c2d4e6f-1a3b-4c5d-8e7f-9a0b1c2d3e04'
    Description = 'Stand-in for ScheduledTasks: Get-ScheduledTask, Get-ScheduledTaskInfo from the machine file'
    FunctionsToExport = @('Get-ScheduledTask', 'Get-ScheduledTaskInfo')
    CmdletsToExport = @()
    VariablesToExport = @()
    AliasesToExport = @()
}
