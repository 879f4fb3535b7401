build/PortableLauncher.exe: src/PortableLauncher.cs
	mkdir -p build
	mcs -target:winexe -r:System.Windows.Forms.dll -out:build/PortableLauncher.exe src/PortableLauncher.cs

test: build/PortableLauncher.exe
	sh tests/launcher_test.sh

# Lays out build/ as an unpacked package with the stand-ins of stubs/, then starts the launcher.
run: build/PortableLauncher.exe
	cp -R stubs/runtime stubs/app build/
	mono build/PortableLauncher.exe $(ARGS)

.PHONY: test run
