@echo off
rem Restarts the cashier program; the settings dialog runs this file from the program folder when a setting needs a restart.
taskkill /f /im K.WindowShell.exe >nul 2>&1
start "" "%~dp0K.WindowShell.exe"
