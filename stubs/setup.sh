#!/bin/bash
# Lays out a stand-in MDK install in the folder given, from the programs built into ../bin:
#   bash stubs/setup.sh <folder>
# The registry values go to Mono's registry store, $MONO_REGISTRY_PATH. The key paths and the file
# names of the game and the lightmap compiler are read from the programs' own source.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$1"
dest=$(cd "$1" && pwd)
tools=$dest/Tools
mkdir -p "$tools/bin" "$tools/doc" "$tools/Radiant" "$tools/DecalMaterialTool" "$dest/Game" "$dest/stand-ins"

cp "$root/bin/Launcher.exe" "$dest/"
cp "$root/bin/RezTool.exe" "$root/bin/ModConfigure.exe" "$root/bin/SelectMapName.exe" "$root/bin/libgamefilesys.so" "$tools/"
cp "$root/bin/LightMapper.exe" "$tools/bin/"
cp "$root/stubs/MakePack" "$tools/bin/MakePack.exe"

game=$(sed -n 's/.*pathToExe + "\\\\\(.*\)";/\1/p' "$root/Launcher/src/TestModDialog.cs")
compiler=$(sed -n 's/.*toolsdir + "\\\\\(.*\)";/\1/p' "$root/LightMapper/src/Form1.cs")
for f in "$tools/ModWizard.exe" "$tools/ModelEditor.exe" "$tools/ScriptEditor.exe" \
	"$tools/DecalMaterialTool/DecalMaterialTool.exe" "$tools/Radiant/MapEditor.exe" \
	"$tools/bin/PakTool.exe" "$tools/bin/TexTool.exe" "$tools/bin/$compiler" \
	"$dest/Game/$game" "$dest/stand-ins/IExplore.exe"; do
	cp "$root/stubs/standin" "$f"
done
chmod +x "$tools"/*.exe "$tools"/*/*.exe "$dest"/*/*.exe

# The map editor's project template; the Launcher fills in the mod's paths.
[ -f "$tools/Radiant/default.qe4" ] || cat > "$tools/Radiant/default.qe4" <<'QE4'
{
"brush_primit" "0"
"rshcmd" ""
"remotebasepath" ""
"modelmask" "*.tik"
"entitydir" "models"
"bsp_Run" ""
"WorldDB_Export" ""
}
QE4

keys=$(grep -o '"SOFTWARE[^"]*"' "$root/Launcher/src/TestModDialog.cs" | tr -d '"' | sed 's/\\\\/\\/g')
export MDK_KEY=$(echo "$keys" | sed -n 1p) GAME_KEY=$(echo "$keys" | sed -n 2p) TOOLS=$tools GAME=$dest/Game
csharp -e '
var mdk = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Environment.GetEnvironmentVariable("MDK_KEY"));
string tools = Environment.GetEnvironmentVariable("TOOLS");
mdk.SetValue("Tools", tools + "/");
mdk.SetValue("ModDir", "Mods");
mdk.SetValue("ModWizard", tools + "\\ModWizard.exe");
mdk.SetValue("ModelEditor", tools + "\\ModelEditor.exe");
mdk.SetValue("MapEditor", tools + "/Radiant\\MapEditor.exe");
mdk.SetValue("ModConfigure", tools + "\\ModConfigure.exe");
mdk.SetValue("PakFileTool", "PakTool.exe");
mdk.SetValue("TexTool", "TexTool.exe");
mdk.Close();
var game = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Environment.GetEnvironmentVariable("GAME_KEY"));
game.SetValue("Path", Environment.GetEnvironmentVariable("GAME"));
game.Close();'
