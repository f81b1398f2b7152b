#!/usr/bin/env bash
# スタブ一式と本体を起動する（画面のある所で: 例 xvfb-run -a bash stubs/start.sh）。
# - 配信サーバーのスタブ DeliveryServer（127.0.0.1:50300、前面で動き、標準入力に打った行を本体へ送る）
# - バージョン情報と広告画像の Web サーバー（python3 の http.server で stubs/www を 127.0.0.1:50380 に出す）
# - 本体（Mono、実行フォルダ = 出力フォルダ、stubs/appSettings.config で上のスタブに向ける）
# 引数は本体に渡す（debug でデバッグモード）。データフォルダは AppData（既定 ~/.eew-appdata）。
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
out="$root/src/bin/Debug/net48"
dotnet build "$root/src" -v q -nologo
dotnet build "$here/DeliveryServer" -v q -nologo
cp "$here/appSettings.config" "$out/"
export AppData="${AppData:-$HOME/.eew-appdata}" MONO_IOMAP=all LANG=C.UTF-8
mkdir -p "$AppData"
python3 -m http.server 50380 --bind 127.0.0.1 --directory "$here/www" >/dev/null 2>&1 &
web=$!
(sleep 3; cd "$out" && exec mono WindowsFormsApplication1.exe "$@") &
app=$!
trap 'kill $web $app 2>/dev/null' EXIT
dotnet "$here/DeliveryServer/bin/Debug/net10.0/DeliveryServer.dll" 50300 "スタブからのお知らせです" "http://127.0.0.1:50380/"
