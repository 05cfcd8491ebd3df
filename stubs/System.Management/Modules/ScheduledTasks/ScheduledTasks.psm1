# Stand-in for Windows' ScheduledTasks module: only the cmdlets and parameters that ElviRex's scripts
# use. The tasks are the MSFT_ScheduledTask instances of the machine file (see ../MachineFile.ps1);
# each one also carries its run information (LastRunTime, LastTaskResult, NextRunTime,
# NumberOfMissedRuns), which Get-ScheduledTaskInfo gives and Get-ScheduledTask leaves out.
. (Join-Path $PSScriptRoot '../MachineFile.ps1')

$script:Namespace = 'root/Microsoft/Windows/TaskScheduler'
$script:RunInformation = @('LastRunTime', 'LastTaskResult', 'NextRunTime', 'NumberOfMissedRuns')

function Get-SessionComputer
{
    param($CimSession)
    if ($CimSession) { return @($CimSession)[0].ComputerName }
    return 'localhost'
}

function Get-ScheduledTask
{
    [CmdletBinding()]
    param(
        [Parameter(Position = 0)] [string[]]$TaskName = @('*'),
        [Parameter(Position = 1)] [string[]]$TaskPath = @('*'),
        [object[]]$CimSession)

    $computer = Get-SessionComputer $CimSession
    try
    {
        foreach ($task in (Get-MachineInstance -ClassName 'MSFT_ScheduledTask' -Namespace $script:Namespace -ComputerName $computer))
        {
            if (-not ($TaskName | Where-Object { $task.TaskName -like $_ })) { continue }
            if (-not ($TaskPath | Where-Object { $task.TaskPath -like $_ })) { continue }
            $properties = [ordered]@{}
            foreach ($property in $task.PSObject.Properties)
            {
                if ($script:RunInformation -notcontains $property.Name) { $properties[$property.Name] = $property.Value }
            }
            $result = [pscustomobject]$properties
            $result.PSObject.TypeNames.Insert(0, "Microsoft.Management.Infrastructure.CimInstance#$script:Namespace/MSFT_ScheduledTask")
            $result
        }
    }
    catch
    {
        $PSCmdlet.WriteError((New-MachineError $_.Exception 'HRESULT 0x80070002,Get-ScheduledTask' 'ObjectNotFound' $TaskName))
    }
}

function Get-ScheduledTaskInfo
{
    [CmdletBinding()]
    param(
        [Parameter(Mandatory = $true, ValueFromPipeline = $true)] [object]$InputObject,
        [object[]]$CimSession)

    process
    {
        $computer = Get-SessionComputer $CimSession
        try
        {
            $task = Get-MachineInstance -ClassName 'MSFT_ScheduledTask' -Namespace $script:Namespace -ComputerName $computer |
                Where-Object { $_.TaskName -eq $InputObject.TaskName -and $_.TaskPath -eq $InputObject.TaskPath } | Select-Object -First 1
            if (-not $task)
            {
                throw [System.Management.Automation.ItemNotFoundException]::new("The system cannot find the file specified: $($InputObject.TaskPath)$($InputObject.TaskName)")
            }
            $properties = [ordered]@{ TaskName = $task.TaskName; TaskPath = $task.TaskPath }
            foreach ($name in $script:RunInformation)
            {
                if ($task.PSObject.Properties[$name]) { $properties[$name] = $task.$name }
            }
            $properties['PSComputerName'] = $computer
            $result = [pscustomobject]$properties
            $result.PSObject.TypeNames.Insert(0, "Microsoft.Management.Infrastructure.CimInstance#$script:Namespace/MSFT_TaskDynamicInfo")
            $result
        }
        catch
        {
            $PSCmdlet.WriteError((New-MachineError $_.Exception 'HRESULT 0x80070002,Get-ScheduledTaskInfo' 'ObjectNotFound' $InputObject))
        }
    }
}
